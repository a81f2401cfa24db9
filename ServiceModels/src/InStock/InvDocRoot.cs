/*
 * Carries inventory documents as plain data with no behaviour. InvDocRoot wraps a list of
 * InvDocOS, and each InvDocOS joins one OSInventory header, its OSInventoryStr rows and one
 * DetailInvDocOS. None of the three types here carries a key or other storage attribute. Every
 * member is an auto-property, so until it is set a reference or list reads as null, a number as
 * zero and a date as DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    /// <summary>
    /// InvDoc is the only member. A root whose InvDoc was never assigned holds a null list, not an
    /// empty one, so readers must allow for both.
    /// </summary>
    public class InvDocRoot
    {
        public List<InvDocOS> InvDoc { get; set; }
    }

    public class InvDocOS
    {
        public long Rcd { get; set; }
        public int DocumentCode { get; set; }
        public DateTime DocumentDate { get; set; }
        /// <summary>
        /// DocumentNumberRcd is a long and DocumentNumber a string, and nothing here ties one to
        /// the other, so each must be set on its own.
        /// </summary>
        public long DocumentNumberRcd { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// Header, Records and Details are separate objects that stay null until assigned. Rows in
        /// Records are told apart by the pair RcdCrd and Rcd, through OSInventoryStr.Equals or
        /// DistinctOSInventoryStrComparer.
        /// </summary>
        public OSInventory Header { get; set; }
        public List<OSInventoryStr> Records { get; set; }
        public DetailInvDocOS Details { get; set; }
        public string NameDataBase { get; set; }
        public bool EditMode { get; set; }
        public int RecordMode { get; set; }
        public bool Conversation { get; set; }
    }
    /// <summary>
    /// Many values share a stem and differ by suffix. PStm, Iznos, Kol and Cn come in N, O and S
    /// forms; PStm and Izn also come in NN, NO, NS and UN, UO, US forms; RcdSch and AnlCrd values
    /// repeat with N and U endings. The stem values are decimal and the RcdSch and AnlCrd values
    /// are long.
    /// </summary>
    public class DetailInvDocOS
    {
        public long MovRcd { get; set; }
        public long CrdRcd { get; set; }
        public string RkMsk { get; set; }
        public string ClcMsk { get; set; }
        public long RcdAct { get; set; }
        public long RcdCont { get; set; }
        public long RcdMOL1 { get; set; }
        public long RcdPod1 { get; set; }
        public long RcdMOL2 { get; set; }
        public long RcdPod2 { get; set; }
        public string Prichin { get; set; }
        public decimal PStmN { get; set; }
        public decimal IznosN { get; set; }
        public decimal PStmO { get; set; }
        public decimal IznosO { get; set; }
        public decimal KolO { get; set; }
        public decimal CnO { get; set; }
        public decimal KolN { get; set; }
        public decimal CnN { get; set; }
        public string NumZak { get; set; }
        /// <summary>
        /// DatBegZ and DatEndZ are non-nullable, so an unset pair reads as DateTime.MinValue rather
        /// than null, and a check for a missing date must compare against that value.
        /// </summary>
        public DateTime DatBegZ { get; set; }
        public DateTime DatEndZ { get; set; }
        public decimal SmetSum { get; set; }
        public decimal FactSum { get; set; }
        public long NumCrd2 { get; set; }
        public string InvNum2 { get; set; }
        public string NomNmr2 { get; set; }
        public long RcdCrd2 { get; set; }
        public long TypeCrd { get; set; }
        public long RcdSchUch { get; set; }
        public long RcdSchIzn { get; set; }
        public long RcdSchZat { get; set; }
        public long Ispolz { get; set; }
        public long Naznach { get; set; }
        public long Prinad { get; set; }
        public long AnlCrdUch { get; set; }
        public long AnlCrdIzn { get; set; }
        public long AnlCrdZat { get; set; }
        public long TypeIzm { get; set; }
        public long EdIzm1 { get; set; }
        public long EdIzm2 { get; set; }
        public decimal PStmS { get; set; }
        public decimal IznosS { get; set; }
        public decimal KolS { get; set; }
        public decimal CnS { get; set; }
        /// <summary>
        /// Name2, InvNum2, NomNmr2, NumCrd2 and RcdCrd2 form a set ending in 2. OSInventoryStr
        /// carries NumCrd, InvNum and RcdCrd without that ending.
        /// </summary>
        public string Name2 { get; set; }
        public decimal PStmNN { get; set; }
        public decimal IznNN { get; set; }
        public decimal PStmNO { get; set; }
        public decimal IznNO { get; set; }
        public decimal PStmNS { get; set; }
        public decimal IznNS { get; set; }
        /// <summary>
        /// StpRcd, OptRcd, OtlRcd and ZptRcd also appear on OSInventory, and OptRcdS and ZptRcdS
        /// add S variants only here.
        /// </summary>
        public long StpRcd { get; set; }
        public long OptRcdS { get; set; }
        public long OptRcd { get; set; }
        public long OtlRcd { get; set; }
        public long ZptRcdS { get; set; }
        public long ZptRcd { get; set; }
        public long SpiO { get; set; }
        public long SpiN { get; set; }
        public long SpiNO { get; set; }
        public long SpiNN { get; set; }
        public decimal CnNO { get; set; }
        public decimal CnNN { get; set; }
        public long RcdSchUchN { get; set; }
        public long RcdSchIznN { get; set; }
        public long RcdSchZatN { get; set; }
        public long AnlCrdUchN { get; set; }
        public long AnlCrdIznN { get; set; }
        public long AnlCrdZatN { get; set; }
        public decimal SStmN { get; set; }
        public decimal SStmO { get; set; }
        public decimal LStmN { get; set; }
        public decimal LStmO { get; set; }
        public decimal RStmN { get; set; }
        public decimal RStmO { get; set; }
        public decimal DStmN { get; set; }
        public decimal DStmO { get; set; }
        public decimal ZStmN { get; set; }
        public decimal ZStmO { get; set; }
        public decimal IPrmN { get; set; }
        public decimal IPrmO { get; set; }
        public decimal PStmUN { get; set; }
        public decimal IznUN { get; set; }
        public decimal PStmUO { get; set; }
        public decimal IznUO { get; set; }
        public decimal PStmUS { get; set; }
        public decimal IznUS { get; set; }
        public decimal CnUO { get; set; }
        public decimal CnUN { get; set; }
        public long RcdSchUchU { get; set; }
        public long RcdSchIznU { get; set; }
        public long RcdSchZatU { get; set; }
        public long AnlCrdUchU { get; set; }
        public long AnlCrdIznU { get; set; }
        public long AnlCrdZatU { get; set; }
        public long SpiUO { get; set; }
        public long SpiUN { get; set; }
        public decimal IznClc { get; set; }
        public decimal LkvStm { get; set; }
        public decimal LkvStmO { get; set; }
    }
}
