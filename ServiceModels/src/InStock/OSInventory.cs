/*
 * Holds an inventory document header with storage attributes, plus OSInventoryRequest, a second
 * flat shape with a largely similar field set. OSInventory adds a key, the unmapped members
 * StatusStr, MOL and TerritorialDivision, and fields the request lacks; the request adds JrnRcd.
 * Both keep Sum, Kol and SumFakt as double, and only OSInventory adds decimal Sm and SmFakt beside
 * them. Nothing here converts one type into the other.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Service;
using Core;

namespace Service.Models.InStock
{
    public class OSInventory
    {
        /// <summary>
        /// These backing fields act like those of auto-properties: InvSchUch, SchUch and
        /// IsSyncServer read and write them with no checks or side effects.
        /// </summary>
        private long _InvSchUch;
        private string _SchUch;
        private bool _IsSyncServer;

        [Key]
        public int OSInventiryId { get; set; }
        /// <summary>
        /// RcdAct is a byte here but an int in OSInventoryRequest. Moving a request value over
        /// needs an explicit cast, which in an unchecked context keeps only the low 8 bits, so 300
        /// becomes 44.
        /// </summary>
        public byte RcdAct { get; set; }
        public long Rcd { get; set; }
        public long CdSte { get; set; }
        public DateTime Dat { get; set; }
        public string NumDoc { get; set; }
        public int OsnCd { get; set; }
        public long OsnRcd { get; set; }
        public long TypeDoc { get; set; }
        public long RcdOp { get; set; }
        public long OprRcd { get; set; }
        public int Status { get; set; }
        public int Stt { get; set; }
        /// <summary>
        /// Sm and SmFakt (decimal) sit beside Sum and SumFakt (double) with no link between them,
        /// so setting one pair leaves the other unchanged.
        /// </summary>
        public decimal Sm { get; set; }
        public double Sum { get; set; }
        public long Ei { get; set; }
        public double Kol { get; set; }
        public double SumFakt { get; set; }
        public decimal SmFakt { get; set; }
        public string Comment { get; set; }
        public long RcdNmr { get; set; }
        public int OrdBS { get; set; }
        public long RcdInv { get; set; }
        public long OrdRcd { get; set; }
        public long OptRcd { get; set; }
        public long OtlRcd { get; set; }
        public long ZptRcd { get; set; }
        public int CdErr { get; set; }
        public long Prz { get; set; }
        public int BalPrz { get; set; }
        public int OsnTypeCode { get; set; }
        public DateTime OsnDat { get; set; }
        public string OsnNmr { get; set; }
        public string OsnNmr1 { get; set; }
        public long PgrCd { get; set; }
        public long IsrRcd { get; set; }
        public long AnlCrd { get; set; }
        public long AnlRcd { get; set; }
        /// <summary>
        /// CrtDat, CrtTim, InvDatBeg, InvDatEnd, DatBeg and DatEnd are non-nullable, so unset ones
        /// read as DateTime.MinValue.
        /// </summary>
        public DateTime CrtDat { get; set; }
        public DateTime CrtTim { get; set; }
        public long CrtUsr { get; set; }
        public DateTime InvDatBeg { get; set; }
        public DateTime InvDatEnd { get; set; }
        public int InvPrinadl { get; set; }
        public long InvSchUch { get { return _InvSchUch; } set { _InvSchUch = value; } }
        public long InvAnlCrdId { get; set; }
        public int InvCrdType { get; set; }
        public long InvIsrRcd { get; set; }
        public int InvPrz { get; set; }
        public string VpKOF { get; set; }
        public DateTime DatBeg { get; set; }
        public DateTime DatEnd { get; set; }
        public int Prinadl { get; set; }
        public string SchUch { get { return _SchUch; } set { _SchUch = value; } }
        public long AnlCrdId { get; set; }
        public int CrdType { get; set; }
        public long StpRcd { get; set; }
        public long RcdMolO { get; set; }
        public long RcdMolN { get; set; }
        public long RcdPod1 { get; set; }
        public bool IsSyncServer { get { return _IsSyncServer; } set { _IsSyncServer = value; } }
        /// <summary>
        /// Chooses by Status alone. A Status of 2 gives the Lang.Text pair "В обліку" / "В учете".
        /// Any other value, including 0, 1 or a negative number, gives "Чернетка" / "Черновик". The
        /// value is not mapped and is worked out on each read.
        /// </summary>
        [NotMapped]
        public string StatusStr
        {
            get
            {
                string sStatus = Lang.Text("Чернетка", "Черновик");
                if (Status == 2)
                {
                    sStatus = Lang.Text("В обліку", "В учете");
                }
                return sStatus;
            }
        }
        /// <summary>
        /// MOL and TerritorialDivision are not mapped and stay null until a caller assigns them.
        /// </summary>
        [NotMapped]
        public OSMol MOL { get; set; }
        [NotMapped]
        public OSTerritorialDivision TerritorialDivision { get; set; }
    }
    /// <summary>
    /// Lacks OSInventiryId, Sm, SmFakt, StatusStr, MOL, TerritorialDivision and the fields from
    /// DatBeg to IsSyncServer, and adds JrnRcd. InvSchUch here is a plain auto-property.
    /// </summary>
    public class OSInventoryRequest
    {
        public int RcdAct { get; set; }
        public long Rcd { get; set; }
        public long CdSte { get; set; }
        public long JrnRcd { get; set; }
        public DateTime Dat { get; set; }
        public string NumDoc { get; set; }
        public int OsnCd { get; set; }
        public long OsnRcd { get; set; }
        public long TypeDoc { get; set; }
        public long RcdOp { get; set; }
        public long OprRcd { get; set; }
        public int Status { get; set; }
        public int Stt { get; set; }
        public double Sum { get; set; }
        public long Ei { get; set; }
        public double Kol { get; set; }
        public double SumFakt { get; set; }
        public string Comment { get; set; }
        public long RcdNmr { get; set; }
        public int OrdBS { get; set; }
        public long RcdInv { get; set; }
        public long OrdRcd { get; set; }
        public long OptRcd { get; set; }
        public long OtlRcd { get; set; }
        public long ZptRcd { get; set; }
        public int CdErr { get; set; }
        public long Prz { get; set; }
        public int BalPrz { get; set; }
        public int OsnTypeCode { get; set; }
        public DateTime OsnDat { get; set; }
        public string OsnNmr { get; set; }
        public string OsnNmr1 { get; set; }
        public long PgrCd { get; set; }
        public long IsrRcd { get; set; }
        public long AnlCrd { get; set; }
        public long AnlRcd { get; set; }
        public DateTime CrtDat { get; set; }
        public DateTime CrtTim { get; set; }
        public long CrtUsr { get; set; }
        public DateTime InvDatBeg { get; set; }
        public DateTime InvDatEnd { get; set; }
        public int InvPrinadl { get; set; }
        public long InvSchUch { get;set; }
        public long InvAnlCrdId { get; set; }
        public int InvCrdType { get; set; }
        public long InvIsrRcd { get; set; }
        public int InvPrz { get; set; }
        public string VpKOF { get; set; }
    }
}
