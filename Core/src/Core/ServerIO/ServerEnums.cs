/*
 * Lists server commands, request encryption kinds and error levels as enums whose values are all
 * implicit, counting up from zero in declared order.
 */
namespace Core.ServerIO
{
    /// <summary>
    /// Inserting or removing a member renumbers everything after it; Ping is 0, Login is 8,
    /// LoginFirm is 10, and BusinessProcessStamp_Workflow ends the run at 100.
    /// </summary>
    public enum ServerCmd
    {
        Ping,
        GetSystemVersion,
        Register,
        Deregister,
        Signin,
        Signout,
        FirmSignin,
        FirmSignout,

        Login,

        LoginS,

        LoginFirm,
        SetUserLanguage,
        GetUserLanguage,
        GetPersonPhoto,
        ChangePassword,

        /// <summary>
        /// GetPersonosn is 15; the blank lines above do not affect numbering.
        /// </summary>
        GetPersonosn,
        GetAvailableFirms,
        GetSalaryTotals,
        GetSalaryDetail,
        GetTimeSheet,
        GetVacation,
        GetOrders,
        GetOrderDetail,
        GetOrderText,
        GetSpr590_015,
        GetByEmployeeCardRcd,
        GetStorCardsByMolKpuBase,
        GetSelAllStorList,
        GetNomShortSpr,
        AddNomenclatureShort,
        GetGroupNomenclatureTree,
        GetNomenclatureFullByArticle,
        GetSelAllMol,
        GetTreeAll,
        GetStorCardsBase,
        GetStorInventoryBase,
        GetStorInventoryStrBase,
        CreateInventory,
        SaveInventory,
        GetAvailableToUserStructuralUnits,
        SetUserInfoS,
        GetListCardOS,
        GetListMolOS,
        GetListTerritorialDivisionOS,
        GetListOSInventory,
        GetListOSInventoryStr,
        AddOSInventoryStr,
        UpdateOSInventoryStr,
        AddOSInventory,
        CreateOSInventory,
        GetSprPlssOS,
        CreateUnaccontedObjectOS,
        GetInventoryOS,

        /// <summary>
        /// GetNomenclatureShortTypeList is 53, directly after GetInventoryOS at 52.
        /// </summary>
        GetNomenclatureShortTypeList,
        GetAddressBook,
        GetStructUnits,
        GetDetail,
        GetPhoto,

        /// <summary>
        /// The CrmProject-suffixed group spans 58 to 67, the BPM group 68 to 76 and the Workflow
        /// group 77 to 100.
        /// </summary>
        GetListTasks_CrmProject,
        GetIdNameList_CrmProject,
        GetJobStatuses_CrmProject,
        GetEventType_CrmProject,
        GetJobPriorities_CrmProject,
        GetInfoClient_CrmProject,
        Creation_CrmProject,
        Update_CrmProject,
        Prepare_CrmProject,
        Filter_CrmProject,

        GetListTasks_BPM,
        GetHistoryTask_BPM,
        GetTaskVariables_BPM,
        GetUsersTask_BPM,
        CreationTask_BPM,
        UpdateTask_BPM,
        UpdateTaskVariables_BPM,
        AddTaskVariables_BPM,
        GetRcdTask_BPM,

        GetDocuments_Workflow,
        GetHistoryProcess_Workflow,
        GetStatusHistoryProcess_Workflow,
        DiscussAddComment_Workflow,
        DiscussGetComments_Workflow,
        DiscussDeleteComment_Workflow,
        DiscussSendComment_Workflow,
        DiscussUpdateComment_Workflow,
        DocumentPrepare_Workflow,
        DocumentGet_Workflow,
        GetDocumentForm_Workflow,
        DocumentTemplates_Workflow,
        BuildTaskTree_Workflow,
        GetRoutes_Workflow,
        UpdateRoutes_Workflow,
        AttachmentGet_Workflow,
        CspDownloadUserCerts_Workflow,
        CspSaveCerts_Workflow,
        CspDeleteCertificate_Workflow,
        CspGetDocument_Workflow,
        CspSignDocument_Workflow,
        CspRemoveSignature_Workflow,
        CspVerifyDocument_Workflow,
        BusinessProcessStamp_Workflow,
    };
    /// <summary>
    /// default(EncryptRequestType) is notcrypt at 0, followed by zcrypt at 1 and scrypt at 2.
    /// </summary>
    public enum EncryptRequestType
    {
        notcrypt,
        zcrypt,
        scrypt
    }
    /// <summary>
    /// Ok is 4 and UserCanceled is 0, so a zero-initialized ErrorLevel field or default(ErrorLevel)
    /// reads as UserCanceled, not Ok.
    /// </summary>
    public enum ErrorLevel
    {
        UserCanceled,
        Internal,
        ServerInternal,
        ServerExternal,
        Ok
    };
}
