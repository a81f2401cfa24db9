namespace Service.Models
{
    /// <summary>
    /// Numbering starts at 1, and each member without an explicit value takes the previous one plus
    /// one, so inserting a member in the middle renumbers all the members after it.
    /// </summary>
    public enum StoreType
    {
        /// <summary>Начисления</summary>
        GetSalaryTotals = 1,

        /// <summary>Начисления детально</summary>
        GetSalaryDetail,

        /// <summary>Расчетный листок</summary>
        GetTimeSheet,

        /// <summary>Заявки на доступ</summary>
        GetOrders,

        /// <summary>Отпуска сотрудника</summary>
        GetVacation,

        /// <summary>Детали заявки</summary>
        GetOrderDetail,

        /// <summary>Детали документа в формате текста</summary>
        GetOrderText,

        /// <summary>Расчет оплаты труда для бывших с</summary>
        GetSpr590_015,

        /// <summary>Ведомость подтверждения доходов (образец В)</summary>
        MOL_OS,

        /// <summary>Ведомость подтверждения доходов (образец М)</summary>
        MOL_MBP,

        /// <summary>Справка о периоде работы в университете</summary>
        MOL_KSU,

        /// <summary>
        /// These workflow members continue the implicit numbering after MOL_KSU, so their values
        /// depend on the number of members above them.
        /// </summary>
        GetDocumentsWorkflow,
        GetDocumentWorkflow,
        DocumentRoutesWorkflow,
        MessageDiscussWorkflow,
        MenuTreeWorkflow,
        BlancWorkflow,
        GetDocumentFormWorkflow,
        AttachmentLinkWorkflow,
        BusinessProcessStampWorkflow,

        /// <summary>
        /// Directory members, appended so the stored numbers above stay as they are: the address
        /// book under ID 0 and one contact's detail under its Rcd; the unit structure under ID 0.
        /// </summary>
        ContactsLink,
        StructUnitsLink,
    }
}
