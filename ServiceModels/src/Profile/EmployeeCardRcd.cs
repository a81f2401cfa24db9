using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using Core.Common;

namespace Service.Models.Profile
{
    /// <summary>
    ///     Модель карточки сотрудника
    /// </summary>
    public class EmployeeCardRcd : ModelObject
    {
        /// <summary>
        ///     Внутренний код карточки
        /// </summary>
        public long Rcd { get; set; }
        /// <summary>
        ///     Код типа документа, по которому ведется карточка
        /// </summary>
        public long DocumentCode { get; set; }
        /// <summary>
        ///     Признак того, что запись нумеруется в пределах типа документа: 
        ///     если истина, номер записи сквозной в пределах выбранного типа документа
        /// </summary>
        public bool IsNumerable { get; set; }
        /// <summary>
        ///     Дата документа, по которому ведется карточка
        /// </summary>
        public DateTime DocumentDate { get; set; }
        /// <summary>
        ///     Внутренний код (указатель на внешний ключ) номера документа, по которому ведется карточка (табельный номер сотрудника)
        /// </summary>
        public long DocumentNumberRcd { get; set; }
        /// <summary>
        ///     Номер документа, по которому ведется карточка
        /// </summary>
        public string DocumentNumber { get; set; }
        /// <summary>
        ///     Код МОЛ
        /// </summary>
        public ObjectModel Mol { get; set; }
        /// <summary>
        ///     Подразделение
        /// </summary>
        public ObjectModel Subdivision { get; set; }
        /// <summary>
        ///     Дата выдачи
        /// </summary>
        public DateTime IssuanceDate { get; set; }
        /// <summary>
        ///     Признак актива
        /// </summary>
        public int Archive { get; set; }
        /// <summary>
        ///     Способ амортизации 
        /// </summary>
        public int AmortizationType { get; set; }
        /// <summary>
        ///     Код учетной группы
        /// </summary>
        public long PricingKeyRcd { get; set; }
        /// <summary>
        ///     Код классификационной группы
        /// </summary>
        public long DescriptionalKeyRcd { get; set; }
        /// <summary>
        ///     Код ТОФК
        /// </summary>
        public ObjectModel DirectoryTerritorialDivision { get; set; }
        /// <summary>
        ///     Количество  
        /// </summary>
        public decimal Quantity { get; set; }
        /// <summary>
        ///     Цена
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        ///     Первоначальная стоимость
        /// </summary>
        public decimal Cost { get; set; }
        /// <summary>
        ///     Процент износа  
        /// </summary>
        public decimal WearoutPercent { get; set; }
        /// <summary>
        ///     Окончание срока амортизации
        /// </summary>
        public DateTime ExploitationEndPeriod { get; set; }
        /// <summary>
        ///     Код партии
        /// </summary>
        public ObjectModel Part { get; set; }
        /// <summary>
        ///     Срок полезного использования
        /// </summary>
        public int UseTermInMonths { get; set; }
        /// <summary>
        ///     Остаток на приходный период
        /// </summary>
        public decimal IncomeRemainQuantity { get; set; }
        /// <summary>
        ///     Процент на начало
        /// </summary>
        public decimal InitialWearoutPercent { get; set; }
        /// <summary>
        ///     Остаток на начало
        /// </summary>
        public decimal InitialRemainSum { get; set; }
        /// <summary>
        ///     Накопленный износ  
        /// </summary>
        public decimal AccuredWearout { get; set; }
        /// <summary>
        ///     Дата первого поступления
        /// </summary>
        public DateTime FirstIncomeDate { get; set; }
        /// <summary>
        ///     Дата приобретения
        /// </summary>
        public DateTime BuyDate { get; set; }
        /// <summary>
        ///     Комментарий
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        ///     Код счета учета
        /// </summary>
        public long AnalyticalCardId { get; set; }
        /// <summary>
        ///     Код счета учета забалансового корреспондента по основному счету учета
        /// </summary>
        public int OffBalance { get; set; }
        /// <summary>
        ///     Код документа на приобретение товаров
        /// </summary>
        public long ExpenseOrderRcd { get; set; }
        /// <summary>
        ///     Ответственный
        /// </summary>
        public ObjectModel Responsible { get; set; }
        /// <summary>
        ///     Дата поступления в подразделение
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        ///     Инвентарный номер
        /// </summary>
        public string InventoryNumber { get; set; }
        /// <summary>
        ///     Принятый цена износа
        /// </summary>
        public decimal WearoutPrice { get; set; }
        /// <summary>
        ///     Код состояния
        /// </summary>
        public int SteCode { get; set; }
        /// <summary>
        ///     Дата планируемого списания   
        /// </summary>
        public DateTime PlannedCancellation { get; set; }
        /// <summary>
        ///     Внутренний код номенклатуры
        /// </summary>
        public long NomenclatureRcd { get; set; }
        /// <summary>
        ///     Номенклатура
        /// </summary>
        public ObjectModel Nomenclature { get; set; }
        /// <summary>
        ///     Группа номенклатуры
        /// </summary>
        public ObjectModel NomenclatureGroup { get; set; }
        /// <summary>
        ///     Дата отображения остатка
        /// </summary>
        public DateTime BalanceDisplayDate { get; set; }

        #region AdditionalGridFields
        /// <summary>
        /// Дополнительные поля из гридов в которых либо выбирается код либо который имеют несколько занчений в виде текста с разделителем
        /// </summary>
        public object NameDataBase { get; set; }
        /// <summary>
        /// These grid fields are serialized with the card like every other public property, so
        /// renaming one changes the stored and exchanged JSON shape.
        /// </summary>
        public bool EditMode { get; set; }
        public int RecordMode { get; set; }
        public object UserFields { get; set; }
        public object AttachmentLinks { get; set; }
        public bool Conversation { get; set; }
        public object DocumentLinks { get; set; }
        public bool BlankMode { get; set; }
        public int CspMask { get; set; }
        public int DocumentTypeDoc { get; set; }
        public long DocumentRcdDoc { get; set; }
        #endregion

    }
    /// <summary>
    ///     Объект 
    /// </summary>
    public class ObjectModel
    {
        /// <summary>
        /// Rcd is the internal key of the referenced object, while Cod and Name are only its
        /// display code and caption; compare references by Rcd.
        /// </summary>
        public long Rcd { get; set; }
        public string Cod { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    ///     Класс МОЛ
    /// </summary>
    public class MolModel : ModelObject
    {
        /// <summary>
        /// Item is typed as object, so its runtime type is decided by whoever fills it and must be
        /// cast back by the reader.
        /// </summary>
        public object Item { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public decimal Count { get; set; }
        public string TypeName { get; set; }
        /// <summary>
        /// Type and TypeName are set separately and nothing here keeps them in step.
        /// </summary>
        public MolModelType Type { get; set; }
    }

    /// <summary>
    /// Wrapper that lets a whole page of flat card rows be stored as one JSON record keyed by
    /// idData.
    /// </summary>
    public class OsnKrtSelModelDTOStorebel
    {
        /// <summary>
        /// Внутренний ключ страницы
        /// </summary> 
        public long idData;

        /// <summary>
        /// Список из плоских данных загруженных из БД
        /// </summary>
        public List<OsnKrtSelModelDTO> ListData { get; set; }

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // Each read of Item serializes the current state anew, so take it only after ListData
            // is final; the attribute on Item keeps the property out of its own JSON, which would
            // otherwise recurse through this getter.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.MOL_OS };
        }
    }

    /// <summary>
    /// Плоский объект, возвращенный из БД
    /// </summary>
    public class OsnKrtSelModelDTO : ModelObject
    {

        /// <summary>
        /// Наименование карточки
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Номер карточки
        /// </summary>
        public long NumCrd { get; set; }
        /// <summary>
        /// Инвентарный номер
        /// </summary>
        public string InvNum { get; set; }
        /// <summary>
        /// RCD - МОЛа
        /// </summary>
        public long RcdMolO { get; set; }
        /// <summary>
        /// RCD - Карточки
        /// </summary>
        public long RcdCrd { get; set; }
        /// <summary>
        /// Процент износа
        /// </summary>
        public decimal PStmO { get; set; }
        /// <summary>
        /// Карточка учета
        /// </summary>
        public long AnlCrdO { get; set; }
        /// <summary>
        /// Карточка учета для инвентаря
        /// </summary>
        public long IAnlCrdO { get; set; }
        /// <summary>
        /// Карточка учета для затрат
        /// </summary>
        public long ZAnlCrdO { get; set; }
        /// <summary>
        /// Группа ценообразования
        /// </summary> 
        public string CdPdrO { get; set; }
        /// <summary>
        /// Количество
        /// </summary>
        public decimal KolO { get; set; }
        /// <summary>
        /// Счет Учета
        /// </summary>
        public long SchUchO { get; set; }
        /// <summary>
        /// Счет Износа
        /// </summary>
        public long SchIznO { get; set; }
        /// <summary>
        /// Счет затрат
        /// </summary>
        public long SchZatO { get; set; }
        /// <summary>
        /// RCD - кода способа амортизации
        /// </summary>
        public long StpRcdO { get; set; }
        /// <summary>
        /// RCD - Таблицы 'Операции'
        /// </summary>
        public long OptRcdO { get; set; }
        /// <summary>
        /// RCD - Перемещений
        /// </summary>
        public long OtlRcdO { get; set; }
        /// <summary>
        /// RCD - кода партии
        /// </summary>
        public long ZptRcdO { get; set; }
    }

    /// <summary>
    /// Данные для основного экрана
    /// </summary>
    public class PayCab
    {
        /// <summary>
        /// Дата рождения
        /// </summary>
        public DateTime PayCab_DtRoj { get; set; }
        /// <summary>
        /// Пол (0 - М, 1 - Ж)
        /// </summary>
        public byte PayCab_PolCd { get; set; }
        /// <summary>
        /// Наименование пола
        /// </summary>
        [MaxLength(50)]
        public string PayCab_PolNm { get; set; }
        /// <summary>
        /// Код типа документа
        /// </summary>
        public long PayCab_TypDoc { get; set; }
        /// <summary>
        /// Наименование типа документа
        /// </summary>
        [MaxLength(50)]
        public string PayCab_NamDoc { get; set; }
        /// <summary>
        /// Серия документа
        /// </summary>
        [MaxLength(20)]
        public string PayCab_PspSer { get; set; }
        /// <summary>
        /// Номер документа
        /// </summary>
        [MaxLength(30)]
        public string PayCab_PspNmr { get; set; }
        /// <summary>
        /// Кем выдан документ
        /// </summary>
        [MaxLength(200)]
        public string PayCab_PspWho { get; set; }
        /// <summary>
        /// Код подразделения
        /// </summary>
        [MaxLength(20)]
        public string PayCab_PspPdr { get; set; }
        /// <summary>
        /// Дата выдачи
        /// </summary>
        public DateTime PayCab_PspDat { get; set; }
        /// <summary>
        /// Терминальная дата
        /// </summary>
        public DateTime PayCab_PspTrm { get; set; }
        /// <summary>
        /// Дата регистрации
        /// </summary>
        public DateTime PayCab_PspReg { get; set; }
        /// <summary>
        /// Код страны нахождения в течении 183 дней 
        /// </summary>
        public byte PayCab_RezCd { get; set; }
        /// <summary>
        /// Наименование страны нахождения в течении 183 дней 
        /// </summary>
        [MaxLength(255)]
        public string PayCab_RezNm { get; set; }
        /// <summary>
        /// НИФНС
        /// </summary>
        [MaxLength(8)]
        public string PayCab_NOrg { get; set; }
        /// <summary>
        /// НИФНС название
        /// </summary>
        [MaxLength(255)]
        public string PayCab_NOrgN { get; set; }
        /// <summary>
        /// Пенсионный номер
        /// </summary>
        [MaxLength(15)]
        public string PayCab_CdPlPf { get; set; }
        /// <summary>
        /// ФСС номер
        /// </summary>
        [MaxLength(10)]
        public string PayCab_NmrFSS { get; set; }
        /// <summary>
        /// Категория инвалидности
        /// </summary>
        public byte PayCab_KatChr { get; set; }
        /// <summary>
        /// Наименование категории инвалидности
        /// </summary>
        public string PayCab_NamChr { get; set; }
        /// <summary>
        /// Дата инвалидности
        /// </summary>
        public DateTime PayCab_DtUChr { get; set; }
        /// <summary>
        /// Серия удостоверения
        /// </summary>
        [MaxLength(35)]
        public string PayCab_SerUCh { get; set; }
        /// <summary>
        /// Номер удостоверения
        /// </summary>
        [MaxLength(35)]
        public string PayCab_NmrUCh { get; set; }
        /// <summary>
        /// Кем выдано удостоверение
        /// </summary>
        [MaxLength(35)]
        public string PayCab_VklUCh { get; set; }
        /// <summary>
        /// Дата окончания инвалидности
        /// </summary>
        public DateTime PayCab_DtKChr { get; set; }
        /// <summary>
        /// Дата выхода на пенсию
        /// </summary>
        public DateTime PayCab_DtPns { get; set; }
        /// <summary>
        /// Код учреждения, назначившего пенсию
        /// </summary>
        public byte PayCab_EntPns { get; set; }
        /// <summary>
        /// Наименование учреждения, назначившего пенсию
        /// </summary>
        public string PayCab_EntPNm { get; set; }
        /// <summary>
        /// Дата установления группы инвалидности, назначения пенсии
        /// </summary>
        public DateTime PayCab_DtUPns { get; set; }
        /// <summary>
        /// Номер пенсионного удостоверения
        /// </summary>
        [MaxLength(35)]
        public string PayCab_NmrPns { get; set; }
    }

    /// <summary>
    /// Информация о отпусках: используемых отпусках 
    /// </summary>
    public class TPCabVacationUsed
    {
        /// <summary>
        /// rcd 
        /// </summary>
        public int rcd;
        /// <summary>
        /// код начислениия
        /// </summary>
        public string cd;
        /// <summary>
        /// наименование начисления
        /// </summary>
        public string nm;
        /// <summary>
        /// полное наименование начисления
        /// </summary>
        public string sm;
        /// <summary>
        /// зарезервировать дату для расчета по плану отсутствия
        /// </summary>
        public string zar;
        /// <summary>
        /// дата начала отпуска
        /// </summary>
        public DateTime? dt_beg;
        /// <summary>
        /// дата окончания отпуска
        /// </summary>
        public DateTime? dt_end;
        /// <summary>
        /// кол-во дней в отпуске
        /// </summary>
        public int? cnt_days;
        /// <summary>
        /// дата периода по основанию
        /// </summary>
        public DateTime? pd_beg;
        /// <summary>
        /// Together with pd_beg this bounds the base period the vacation is granted for; either end
        /// may be null when the source gives no period.
        /// </summary>
        public DateTime? pd_end;
        /// <summary>
        /// x основание отпуска
        /// </summary>
        public string reason;
        /// <summary>
        /// сумма отпускных
        /// </summary>
        public decimal? sum;
    }
    /// <summary>
    /// Информация о отпусках: остаток  отпуска 
    /// </summary>
    public class TPCabVacationBalance
    {
        /// <summary>
        /// дата расчета остатка
        /// </summary>
        public DateTime dt_calc;
        /// <summary>
        /// дата начала расчета остатка
        /// </summary>
        public DateTime? dt_beg;
        /// <summary>
        /// дата окончания расчета остатка
        /// </summary>
        public DateTime? dt_end;
        /// <summary>
        /// код вида отпуска
        /// </summary>
        public string vo_cd;
        /// <summary>
        /// наименование вида отпуска
        /// </summary>
        public string nm;
        /// <summary>
        /// кол-во положенных дней
        /// </summary>
        public decimal cnt_plandays;
        /// <summary>
        /// кол-во использованных дней
        /// </summary>
        public decimal cnt_useddays;
        /// <summary>
        /// кол-во компенсированных дней
        /// </summary>
        public decimal cnt_compensdays;
        /// <summary>
        /// кол-во не использованных дней
        /// </summary>
        public decimal cnt_unuseddays;
        /// <summary>
        /// кол-во не остаток дней
        /// </summary>
        public decimal cnt_restdays;
    }
    /// <summary>
    /// Информация о отпусках: проекты приказов об отпуске 
    /// </summary>
    public class TPCabVacationOrder
    {
        /// <summary>   
        /// внутренний код 
        /// </summary>
        public int rcd;
        /// <summary>
        /// наименование кода операции
        /// </summary>
        public string nm;
        /// <summary>
        /// планируемая дата операции    
        /// </summary>
        public DateTime pd_beg;
        /// <summary>
        /// дата начала отпуска
        /// </summary>
        public DateTime? dt_beg;
        /// <summary>
        /// дата окончания отпуска
        /// </summary>
        public DateTime? dt_end;
        /// <summary>
        /// Количество дней в отпуске
        /// </summary>
        public int? cnt_days;
        /// <summary>
        /// Состояние операции
        /// </summary>
        public int status;
        /// <summary>
        /// Сумма отпускных
        /// </summary>
        public decimal? sum;
    }
    /// <summary>
    /// Информация о отпусках 
    /// </summary>
    public class TPCabVacationInfo
    {
        /// <summary>
        /// Внутренний ключ страницы
        /// </summary>
        public long idData;
        /// <summary>
        /// информация об использованных отпусках за текущий год
        /// </summary>
        public List<TPCabVacationUsed> used = new List<TPCabVacationUsed>();
        /// <summary>
        /// информация об остатке отпуска за текущий год
        /// </summary>
        public List<TPCabVacationBalance> balance = new List<TPCabVacationBalance>();
        /// <summary>
        /// информация о проектах приказов об отпуске
        /// </summary>
        public List<TPCabVacationOrder> orders = new List<TPCabVacationOrder>();

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // Built fresh on every read from the three lists; an empty list is stored as an empty
            // JSON array, not omitted, because the lists start non-null.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetVacation };
        }
    }
    /// <summary>
    /// Информация о табелировании  
    /// </summary>
    public class TPCabTimeSheet
    {
        /// <summary>
        /// An explicit parameterless constructor is kept so the JSON reader can create the object
        /// before filling its fields.
        /// </summary>
        public TPCabTimeSheet()
        {
        }

        /// <summary>
        /// Внутренний ключ страницы
        /// </summary>
        public long idData;
        /// <summary>
        /// Данные «НДХ» по видам отработанного времени
        /// </summary>
        public List<TPCabTimeSheetNDH> TsNDH = new List<TPCabTimeSheetNDH>();
        /// <summary>
        /// Информация о видах отработанного времени с разбиением по дням
        /// </summary>
        public List<TPCabTimeSheetInfo> TsInfo = new List<TPCabTimeSheetInfo>();

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // ID takes idData, so two timesheets with the same idData and record type map to the
            // same stored key.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetTimeSheet };
        }
    }
    /// <summary>
    /// Данные «НДХ» по видам отработанного времени
    /// </summary>
    public class TPCabTimeSheetNDH
    {
        /// <summary>
        /// Наименование табельного вида в разрезе плана/факта 
        /// </summary>
        public string nm;
        /// <summary>
        /// Кол-во дней
        /// </summary>
        public int days;
        /// <summary>
        /// Кол-во часов
        /// </summary>
        public decimal hours;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="pnm">Наименование табельного вида в разрезе плана/факта </param>
        /// <param name="phours">Кол-во часов</param>
        /// <param name="pdays">Кол-во дней</param>
        public TPCabTimeSheetNDH(string pnm, decimal phours, int pdays)
        {
            // Arguments arrive as name, hours, days, while the fields are assigned name, days,
            // hours; callers must pass hours before days.
            this.nm = pnm;
            this.days = pdays;
            this.hours = phours;
        }

        /// <summary>
        /// Needed by the JSON reader, since declaring the three-argument constructor removes the
        /// implicit default one.
        /// </summary>
        public TPCabTimeSheetNDH()
        {
        }
    }

    /// <summary>
    /// Данные для формирования поля «Дни/Часы»
    /// </summary>
    public class TPCabTimeSheetDH
    {
        /// <summary>
        /// Кол-во дней
        /// </summary>
        public int days;
        /// <summary>
        /// Кол-во часов
        /// </summary>
        public decimal hours;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="pdays">Кол-во дней</param>
        /// <param name="phours">Кол-во часов</param>
        public TPCabTimeSheetDH(int pdays, decimal phours)
        {
            // Unlike the NDH constructor, this one takes days first and hours second.
            this.days = pdays;
            this.hours = phours;
        }

        /// <summary>
        /// Keeps deserialization working once the two-argument constructor exists.
        /// </summary>
        public TPCabTimeSheetDH()
        {
        }
    }
    /// <summary>
    /// Данные для формирования поля «Дни/Часы» по видам отработанного времени
    /// </summary>
    public class TPCabTimeSheetVoDH
    {
        /// <summary>
        /// код вида отработанного времени
        /// </summary>
        public long vo;
        /// <summary>
        /// Наименование вида отработанного времени
        /// </summary>
        public string nm;
        /// <summary>
        /// Кол-во часов
        /// </summary>
        public decimal hours;
        /// <summary>
        /// Номер смены
        /// </summary>
        public int shift;
        /// <summary>
        /// Отображаемое значение
        /// </summary>
        public string show;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="pvo">код вида отработанного времени</param>
        /// <param name="pnm">Наименование вида отработанного времени</param>
        /// <param name="phours">Кол-во часов</param>
        /// <param name="pshift">Номер смены</param>
        public TPCabTimeSheetVoDH(long pvo, string pnm, decimal phours, int pshift)
        {
            // The show field is not set here; it stays null until filled separately.
            this.vo = pvo;
            this.nm = pnm;
            this.hours = phours;
            this.shift = pshift;
        }

        /// <summary>
        /// Parameterless form for the JSON reader; all fields stay at defaults, so show and nm are
        /// null.
        /// </summary>
        public TPCabTimeSheetVoDH()
        {
        }
    }
    /// <summary>
    /// Single-letter marks that represent each kind of day in the timesheet grid; they are plain
    /// mutable fields, so every instance can be changed independently.
    /// </summary>
    public class TPCabTimeSheetVoView
    {
        /// <summary>
        /// These letters are Cyrillic characters, not Latin look-alikes; comparing against Latin
        /// input will not match.
        /// </summary>
        public string ill = "Б";
        public string holiday = "П";
        public string mission = "К";
        public string absent = "Н";
        public string vacition = "О";
        /// <summary>
        /// Shift marks are digit strings, so a numeric shift must be converted with ToString before
        /// comparing with them.
        /// </summary>
        public string shift1 = "1";
        public string shift2 = "2";
        public string shift3 = "3";

        /// <summary>
        /// Kept apart from the other marks but used the same way as a day code.
        /// </summary>
        public string weekend = "В";
    }
    /// <summary>
    /// Данные по табелированию
    /// </summary>
    public class TPCabTimeSheetInfo
    {
        /// <summary>
        /// Табельный номер сотрудника
        /// </summary>
        public long tn;
        /// <summary>
        /// Расчетный период (месяц расчетного периода із имени Excel файла)
        /// </summary>
        public DateTime pd;
        /// <summary>
        /// Код режима работы
        /// </summary>
        public int cdste;
        /// <summary>
        /// Плановая Дни/Часы
        /// </summary>
        public TPCabTimeSheetDH plan;
        /// <summary>
        /// Фактическая дни часы 
        /// </summary>
        public TPCabTimeSheetDH fact;
        /// <summary>
        /// Кол-во дней - Оплачиваемых целодневных перерывов в работе: 
        /// </summary>
        public int cnt_paydays;
        /// <summary>
        /// Кол-во дней - неоплачиваемых целодневных перерывов в работе:    
        /// </summary>
        public int cnt_nopaydays;
        /// <summary>
        /// Кол-во дней - отпусков по беременности и родам:    
        /// </summary>
        public int cnt_childbirthdays;
        /// <summary>
        /// Кол-во дней - простоев по вине работника:  
        /// </summary>
        public int cnt_studydays;
        /// <summary>
        /// Кол-во дней - больничных листов:   
        /// </summary>
        public int cnt_illdays;
        /// <summary>
        /// Кол-во часов - командировок    
        /// </summary>
        public TPCabTimeSheetDH business;
        /// <summary>
        /// Кол-во часов - вечернего времени:  
        /// </summary>
        public TPCabTimeSheetDH evening;
        /// <summary>
        /// Кол-во часов - ночного времени     
        /// </summary>
        public TPCabTimeSheetDH night;
        /// <summary>
        /// Кол-во часов - сверхурочных
        /// </summary>
        public TPCabTimeSheetDH overtime;
        /// <summary>
        /// Кол-во часов - праздничных
        /// </summary>
        public TPCabTimeSheetDH holidays;
        /// <summary>
        /// Кол-во часов - выходных
        /// </summary>
        public TPCabTimeSheetDH weekend;
        /// <summary>
        /// Информация о часах и днях по видам отработанного времени
        /// </summary>
        public TPCabTimeSheetVoDH[] vos = new TPCabTimeSheetVoDH[31];
    }
    ///<summary>
    ///Информация о начислениях/удержаниях за период в разрезе по видам НиУ в подразделах
    ///</summary>
    public class TPCabCalcVoPeriods
    {
        /// <summary>
        /// Код (наименование) начислений/удержаний
        /// </summary>
        public string nm;
        /// <summary>
        /// Сумма начислений/удержаний   
        /// </summary>
        public decimal sum;
        /// <summary>
        /// код вида начис/удержан
        /// </summary>
        private int type;

        /// <summary>
        /// The type argument goes into a private field, which a default JSON serializer does not
        /// write, so it is lost after a store and reload unless set again.
        /// </summary>
        public TPCabCalcVoPeriods(string pnm, decimal psum, int ptype)
        {
            nm = pnm;
            sum = psum;
            this.type = ptype;
        }

        /// <summary>
        /// After deserialization through this constructor the private type stays 0.
        /// </summary>
        public TPCabCalcVoPeriods()
        {
        }

        /// <summary>
        /// Only way to read the private type value; returns 0 for objects rebuilt from JSON.
        /// </summary>
        public int GetTp()
        {
            // Returns the value given to the constructor, or 0 when the parameterless constructor
            // was used.
            return type;
        }
    }

    ///<summary>
    /// Информация о начислениях/удержаниях за период
    ///</summary>
    public class TPCabCalcPeriod
    {
        // Период расчетки    
        public DateTime up_dt;

        // Суммарное начислено   
        public decimal sum_nach;
        // Суммарно удержания    
        public decimal sum_udr;
        // Cуммарно к выплате    
        public decimal sum_topay;
        // Сумма выплаты    
        public decimal sum_payment;
        // Cуммарно остаток    
        public decimal sum_rest;
    }

    /// <summary>
    /// Последняя информация о начислениях/удержаниях за период
    /// </summary>
    public class TPCabCalcPeriodInfo
    {
        /// <summary>
        /// Key under which the whole period summary is stored as one record.
        /// </summary>
        public long idData;
        /// <summary>
        /// Список доступных периодов расчетки
        /// </summary>
        public List<int> Periods = new List<int>();
        /// <summary>
        /// Основная информация о начислениях/удержаниях за период
        /// </summary>
        public List<TPCabCalcPeriod> Totals = new List<TPCabCalcPeriod>();
        /// <summary>
        /// Cписок начислений с раскрытием по видам
        /// </summary>
        public List<TPCabCalcVoPeriods> NchTotal = new List<TPCabCalcVoPeriods>();
        /// <summary>
        /// Cписок удержаний с раскрытием по видам
        /// </summary>
        public List<TPCabCalcVoPeriods> UdrTotal = new List<TPCabCalcVoPeriods>();


        /// <summary>
        /// Lists are initialized in their field declarations, so a fresh instance holds empty lists
        /// rather than nulls.
        /// </summary>
        public TPCabCalcPeriodInfo()
        {
        }

        /// <summary>
        /// Collects the distinct years from Totals into Periods, in order of first appearance; it
        /// only adds, never clears.
        /// </summary>
        public void FillPeriods()
        {
            // Entries left with the default date are skipped so no year 1 appears; for dates in
            // March 2023, May 2023 and January 2024 Periods becomes 2023, 2024. Calling it again
            // adds nothing already present, and the Contains check makes each call O(n·m).
            foreach (var total in Totals)
                if (total.up_dt != DateTime.MinValue)
                    if (!Periods.Contains(total.up_dt.Year))
                        Periods.Add(total.up_dt.Year);
        }


        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetSalaryTotals };
        }
    }

    /// <summary>
    /// Информация о начислениях/удержаниях за месяц
    /// </summary>
    public class TPCabVo
    {
        /// <summary>
        /// Период расчетки
        /// </summary> 
        public DateTime rpd;
        /// <summary>
        /// Код начисления
        /// </summary>
        public string cd;
        /// <summary>
        /// Название начисления
        /// </summary>
        public string nm;
        /// <summary>
        /// Дни/часы
        /// </summary>
        public TPCabTimeSheetDH time;
        /// <summary>
        /// Сумма
        /// </summary>
        public decimal summ;
        /// <summary>
        /// Признак наличия подсказки  
        /// </summary>
        public bool hint_exists;
        ////Код расчета для формирования полной информации о начисл. 
        public long rcd;
    }

    /// <summary>
    /// Подробная информация о начислениях/удержаниях за месяц
    /// </summary>
    public class TPCabCalcPaperInfo
    {
        /// <summary>
        /// Parameterless constructor for the JSON reader; Nch and Udr start as empty lists.
        /// </summary>
        public TPCabCalcPaperInfo()
        {
        }

        /// <summary>
        /// табельный номер
        /// </summary>
        public long tn;
        /// <summary>
        /// фио
        /// </summary>
        public string fio;
        /// <summary>
        /// ретроспективный период
        /// </summary>
        public DateTime rpd;
        /// <summary>
        /// подразделение
        /// </summary>
        public string subdiv;
        /// <summary>
        /// категория персонала
        /// </summary>
        public string pers_category;
        /// <summary>
        /// должность
        /// </summary>
        public string dolg;
        /// <summary>
        /// график работы
        /// </summary>
        public string wrk_graph;
        /// <summary>
        /// система оплаты труда
        /// </summary>
        public string pay_sys;
        /// <summary>
        /// тарифная ставка
        /// </summary>
        public decimal? salary;
        /// <summary>
        /// дни отработано план
        /// </summary>
        public TPCabTimeSheetDH plan;
        /// <summary>
        /// дни отработано факт
        /// </summary>
        public TPCabTimeSheetDH fact;
        /// <summary>
        /// аттестат на тыл
        /// </summary>
        public string benefit;
        /// <summary>
        /// на начало
        /// </summary>
        public decimal? saldo_in;
        /// <summary>
        /// начислено
        /// </summary>
        public decimal sum_nach;
        /// <summary>
        /// удержано
        /// </summary>
        public decimal sum_udr;
        /// <summary>
        /// на конец
        /// </summary>
        public decimal? saldo_out;


        /// <summary>
        /// Список начислений
        /// </summary>
        public List<TPCabVo> Nch = new List<TPCabVo>();
        /// <summary>
        /// Список удержаний     
        /// </summary>
        public List<TPCabVo> Udr = new List<TPCabVo>();

        /// <summary>
        /// Внутренний ключ страницы
        /// </summary>
        public long idData;

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // Serialized on each access, so changes to Nch or Udr after reading Item are not in
            // the returned record.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetSalaryDetail };
        }
    }

    /// <summary>
    /// Временные данные для расширения основной информации о начислениях/удержаниях за месяц
    /// </summary>
    public class TPCabVoEx
    {
        ///код расчета 
        public long rcd;
        ///дата начала выплаты
        public DateTime dt_beg;
        ///дата окончания выплаты
        public DateTime dt_end;
        ///указатель на вид начислениЙ
        public long vo_rcd;
        ///код вида
        public string cd;
        ///имя вида
        public string nm;
        ///сумма выплаты
        public decimal summ;
        ///замещает дни выплаты
        public int cntpaydays;
        ///есть подсказки
        public bool hint_exists;
        ///дата основания
        public DateTime dt;
        ///номер основания   
        public string num;
        ///дата начала расчета     
        public DateTime dt_avgbeg;
        ///дата окончания  расчета
        public DateTime dt_avgend;
        ///сумма расчета 
        public decimal summ_avg;
        ///дата расчета
        public DateTime dt_calc;
    }

    /// <summary>
    /// Generic reference-book row: rcd is the internal key and cd the numeric code; the name fields
    /// are separate short, long and plain forms.
    /// </summary>
    public class TSprItem
    {
        /// <summary>
        /// Key used to link other records to this entry.
        /// </summary>
        public long rcd;
        public long cd;
        public string nm;
        public string sh_nm;
        public string lg_nm;
        public string hd;
    }

    /// <summary>
    /// Row of the accrual and deduction kind reference book; cd is numeric while cdchr and cdchrs
    /// hold text codes.
    /// </summary>
    public class TSprVoItem
    {
        public long cd;
        public string cdchr;
        public string cdchrs;
        public string nm;
        public int grp;
        public int method;
    }

    /// <summary>
    /// Информация о поощрениях
    /// </summary>
    public class TPCabReward
    {
        ///код
        public long rcd;
        ///дата поощрения
        public DateTime dt;
        ///док-т, в котором просматривается поощрение
        public long reason_bookmark;
        /// <summary>
        /// These three fields describe the basis document that bookmark points to.
        /// </summary>
        public DateTime reason_dt;
        public string reason_num;
        public string reason_nm;
        ///указатель на вид поощрения
        public int rew_rcd;
        /// <summary>
        /// Display name paired with rew_rcd.
        /// </summary>
        public string rew_nm;
    }

    /// <summary>
    /// Информация о взысканиях
    /// </summary>
    public class TPCabPenalty
    {
        ///код
        public long rcd;
        ///дата взыскания
        public DateTime dt;
        ///код типа
        public string type;
        ///код основания
        public string reason;
        ///указатель на док-т, в кот.заносятся взыскания
        public long dst_bookmark;
        /// <summary>
        /// These fields describe the document that dst_bookmark points to.
        /// </summary>
        public DateTime dst_dt;
        public string dst_num;
        public string dst_nm;
        ///дата основания
        public DateTime cancel_dt;
        ///номер основания
        public string cancel_num;
        /// <summary>
        /// Name of the cancelling basis document, paired with cancel_num and cancel_dt.
        /// </summary>
        public string cancel_nm;
        ///ссылка на док-т основания
        public long cancel_bookmark;
    }

    /// <summary>
    /// Информация о приказах
    /// </summary>
    public class TPCabOrder
    {
        ///код
        public long rcd;
        ///дата вступления в силу
        public DateTime dt_beg;
        ///дата приказа
        public DateTime dt;
        ///номер приказа
        public string num;
        ///детализация
        public decimal det_mask;
        ///код подразделения
        public string subdiv_cd;
        ///название и краткое название подразделения
        public string subdiv_nm;
        ///должность 
        public string dolg;
        ///род войск (не указывается для гражданских лиц)
        public int discharge;
        ///звание (не указывается для гражданских лиц)
        public string rank;
        ///временное присвоение звания полковника 
        public string colonelcy;
        ///ученое звание
        public string title;
        ///график работы
        public string wrk_graph;
        ///фазовый режим
        public int phase_mode;
        ///вид оплаты
        public string pay_sys;
        ///тариф
        public decimal salary;
        ///ставка
        public decimal cnt_rate;
        ///признак наличия протокола
        public bool html_exists;
        ///указатель на док-т
        public long bookmark;
        ///Внутренний ключ страницы
        public long idData;

        /// <summary>
        /// Needed by the JSON reader when an order is restored on its own from a GetOrderDetail
        /// record.
        /// </summary>
        public TPCabOrder()
        {
        }

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // A single order is stored under GetOrderDetail, distinct from the GetOrders record
            // that holds the whole list, so the same idData can exist in both.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetOrderDetail };
        }
    }

    /// <summary>
    /// Класс хранения информации о приказах, поощерениях и взысканиях
    /// </summary>
    public class TPCabOrdersInfo
    {
        /// <summary>
        /// Внутренний ключ страницы
        /// </summary>
        public long idData;
        /// <summary>
        /// Список приказов
        /// </summary>
        public List<TPCabOrder> orders = new List<TPCabOrder>();
        /// <summary>
        /// Список поощрений
        /// </summary>
        public List<TPCabReward> rewards = new List<TPCabReward>();
        /// <summary>
        /// Список взысканий
        /// </summary>
        public List<TPCabPenalty> penaltis = new List<TPCabPenalty>();

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // Nested orders, rewards and penalties are serialized inside this one record.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetOrders };
        }
    }

    /// <summary>
    /// Raw bytes are carried as-is; JSON writes a byte array as a base64 string.
    /// </summary>
    public class TPCabPrkData
    {
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Класс хранения Html текста
    /// </summary>
    public class TPCabPrkText
    {
        /// <summary>
        /// Внутренний ключ страницы
        /// </summary>
        public long idData;
        /// <summary>
        /// Stored as a single string inside the GetOrderText record.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetOrderText };
        }
    }

    /// <summary>
    /// Intermediate row with eight numbered sums; the meaning of each sum is fixed by the loading
    /// code.
    /// </summary>
    public class TPaySprTmp590_015
    {
        /// <summary>
        /// Lower-case property names become the JSON keys as written.
        /// </summary>
        public string fio { get; set; }
        public string inn { get; set; }
        public decimal sm1 { get; set; }
        public decimal sm2 { get; set; }
        public decimal sm3 { get; set; }
        public decimal sm4 { get; set; }
        public decimal sm5 { get; set; }
        public decimal sm6 { get; set; }
        public decimal sm7 { get; set; }
        public decimal sm8 { get; set; }
    }
    /// <summary>
    /// Класс справки 590-15
    /// </summary>
    public class TPaySpr590_015
    {
        /// <summary>
        ///  Внутренний ключ страницы
        /// </summary>
        public long idData;
        /// <summary>
        /// ФИО
        /// </summary>
        public string fio { get; set; }
        /// <summary>
        /// инн
        /// </summary>
        public string inn { get; set; }
        /// <summary>
        /// The seven amounts are independent values; none is computed from the others here.
        /// </summary>
        public decimal accrued_income_all { get; set; }
        public decimal non_taxable_income { get; set; }
        public decimal privileges { get; set; }
        public decimal deductions { get; set; }
        public decimal military_training { get; set; }
        public decimal accrued_income_all_tax { get; set; }
        public decimal tax { get; set; }

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // Stored under GetSpr590_015; fio and inn travel in the same JSON as the amounts.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetSpr590_015 };
        }

    }


    /// <summary>
    /// обертка для данных СКУ
    /// </summary>
    public class StorCardsBaseStorebel
    {
        /// <summary>
        /// Внутренний ключ страницы
        /// </summary> 
        public long idData;

        /// <summary>
        /// Список из плоских данных загруженных из БД
        /// </summary>
        public List<StorCardsBase> ListData { get; set; }

        /// <summary>
        /// Данные в виде хранимой строки
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            // Stored under MOL_KSU, a different record type from the MOL_OS page, so both may
            // share an idData.
            get => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.MOL_KSU };
        }
    }
    /// <summary>
    /// Stock card row; Attrs holds the parsed attributes while AttrsStr keeps them as one text, and
    /// nothing here keeps the two in sync.
    /// </summary>
    public class StorCardsBase : ModelObject
    {
        /// <summary>
        /// Internal key of the stock card.
        /// </summary>
        public long Rcd { get; set; }
        /// <summary>
        /// Nom and the flat BaseNomCod/BaseNomName/NomRcd fields describe the same item and may be
        /// filled independently.
        /// </summary>
        public SklNomShortSpr Nom { get; set; }
        public string BaseNomCod { get; set; }
        public string BaseNomName { get; set; }
        public string StorNm { get; set; }
        public long StorRcd { get; set; }
        public long NomRcd { get; set; }
        /// <summary>
        /// Quantity; with CnSeb as unit cost, SumSeb would be their product, e.g. 3 × 10.50 =
        /// 31.50, but it is stored, not computed.
        /// </summary>
        public decimal Qt { get; set; }
        public decimal CnSeb { get; set; }
        public decimal SumSeb { get; set; }
        public string AttrsStr { get; set; }
        public List<Attr> Attrs { get; set; }
        /// <summary>
        /// State code of the card.
        /// </summary>
        public long SteCd { get; set; }

        /// <summary>
        /// Доп поля для работы со штрихкодами
        /// </summary>
        public SklSelStorM Stor { get; set; }
    }
    /// <summary>
    /// One named attribute; Values is a single string, so multiple values share it.
    /// </summary>
    public class Attr
    {
        /// <summary>
        /// Attribute name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// All values of the attribute kept as text.
        /// </summary>
        public string Values { get; set; }
    }
    /// <summary>
    /// Storage location details used with barcode scanning.
    /// </summary>
    public class SklSelStorM
    {
        /// <summary>
        /// Soft-deletion flag; the record remains and is only marked.
        /// </summary>
        public bool IsLogicDel { get; set; }
        /// <summary>
        /// Rcd is int here, while StorCardsBase.StorRcd is long; convert when matching.
        /// </summary>
        public int Rcd { get; set; }
        /// <summary>
        /// Short name of the storage location.
        /// </summary>
        public string Sh { get; set; }
        /// <summary>
        /// Numeric type code; NmType is its name.
        /// </summary>
        public byte Type { get; set; }
        /// <summary>
        /// Display name for Type.
        /// </summary>
        public string NmType { get; set; }
        /// <summary>
        /// Full name of the storage location.
        /// </summary>
        public string Nm { get; set; }
        /// <summary>
        /// Key of the responsible person for the storage location.
        /// </summary>
        public long MOL { get; set; }
        /// <summary>
        /// State code.
        /// </summary>
        public long CdSte { get; set; }
    }
    /// <summary>
    /// Item with one main unit and barcode plus optional extra ones; the lists may be null when not
    /// loaded.
    /// </summary>
    public class SklNomShortSpr
    {
        /// <summary>
        /// Core item data.
        /// </summary>
        public SklNomBase BaseNom { get; set; }
        /// <summary>
        /// Main unit of measure.
        /// </summary>
        public EIBaseM OsnEi { get; set; }
        /// <summary>
        /// Additional units of measure.
        /// </summary>
        public List<EIBaseM> DopEi { get; set; }
        /// <summary>
        /// Main barcode.
        /// </summary>
        public BarCodeBaseM OsnBarCode { get; set; }
        /// <summary>
        /// Additional barcodes.
        /// </summary>
        public List<BarCodeBaseM> DopBarCode { get; set; }
    }
    /// <summary>
    /// Item record; RcdGrup and NameGrup repeat data that Grup also carries.
    /// </summary>
    public class SklNomBase
    {
        /// <summary>
        /// Item key.
        /// </summary>
        public long Rcd { get; set; }
        /// <summary>
        /// Group key, matching Grup.Rcd when Grup is filled.
        /// </summary>
        public long RcdGrup { get; set; }
        /// <summary>
        /// Group name, repeated from Grup.
        /// </summary>
        public string NameGrup { get; set; }
        /// <summary>
        /// Full group object.
        /// </summary>
        public SklGrMBase Grup { get; set; }
        /// <summary>
        /// Item code.
        /// </summary>
        public string Cod { get; set; }
        /// <summary>
        /// Item name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Short item name.
        /// </summary>
        public string ShortName { get; set; }
        /// <summary>
        /// Accuracy setting for the item.
        /// </summary>
        public byte CnAcc { get; set; }
    }
    /// <summary>
    /// Barcode linked to a unit of measure through Ei.
    /// </summary>
    public class BarCodeBaseM
    {
        /// <summary>
        /// Barcode key.
        /// </summary>
        public long Rcd { get; set; }
        /// <summary>
        /// Ei holds the unit Rcd as int, the same type as EIBaseM.Rcd.
        /// </summary>
        public int Ei { get; set; }
        /// <summary>
        /// Barcode text; it is kept as a string so leading zeros survive.
        /// </summary>
        public string BarCode { get; set; }
    }
    /// <summary>
    /// Unit of measure; Acc is its accuracy setting.
    /// </summary>
    public class EIBaseM
    {
        /// <summary>
        /// Soft-deletion flag for the unit.
        /// </summary>
        public bool IsLogicDel { get; set; }
        /// <summary>
        /// Unit key.
        /// </summary>
        public int Rcd { get; set; }
        /// <summary>
        /// Short unit name.
        /// </summary>
        public string ShName { get; set; }
        /// <summary>
        /// Full unit name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Accuracy setting.
        /// </summary>
        public byte Acc { get; set; }
    }
    /// <summary>
    /// Item group reference.
    /// </summary>
    public class SklGrMBase
    {
        /// <summary>
        /// Group key.
        /// </summary>
        public long Rcd { get; set; }
        /// <summary>
        /// Group code.
        /// </summary>
        public string Cod { get; set; }
        /// <summary>
        /// Group name.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Модель ответа с ключом
    /// </summary>
    public class CardsKeyResponse
    {
        /// <summary>
        /// Key paired with the cards in Value.
        /// </summary>
        public long Key { get; set; }

        /// <summary>
        /// Cards returned for Key; may be null in an empty response.
        /// </summary>
        public List<StorCardsBase> Value { get; set; }
    }
    /// <summary>
    /// One table holds every cached page; a row is found by the pair RTYPE and ID, while
    /// StoreItemId is only the row key.
    /// </summary>
    [Table("StoreItem")]
    public class StoreItem
    {
        /// <summary>
        /// Primary key of the row, separate from the page ID, so the same ID can appear under
        /// different RTYPE values.
        /// </summary>
        [Key]
        public long StoreItemId { get; set; }
        /// <summary>
        /// Whole model as JSON text, produced by the Item getters.
        /// </summary>
        public string data { get; set; }

        /// <summary>
        /// Tells which model type data must be parsed back into.
        /// </summary>
        public StoreType RTYPE { get; set; }

        /// <summary>
        /// Holds the idData of the source model.
        /// </summary>
        public long ID { get; set; }
    }
}
