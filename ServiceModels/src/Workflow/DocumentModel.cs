/*
 * Models a workflow document and the data around it. DocumentModel holds header fields, status,
 * route steps, attachments and links, and packs itself into a StoreItem. DocumentRoutesStoreItem
 * and AttachmentLink are separate store items, one for a route list and one for a single
 * attachment. Each store item derives idData from its own id field when unset and builds Item
 * afresh on every read by serializing itself. Parameters and XmlInfo are bare public-field
 * records.
 */
using Core.Common;
using static Core.Common.JSON;
using Service.Models.Profile;
using System;
using System.Collections.Generic;

namespace Service.Models.Workflow
{
    public class DocumentModel
    {
        public long Rcd { get; set; }
        public int DocumentCode { get; set; }
        public DateTime DocumentDate { get; set; }
        public long DocumentNumberRcd { get; set; }
        public string DocumentNumber { get; set; }
        public long DocumentTemplateRcd { get; set; }
        public int SteCode { get; set; }
        public int UserCodeCreated { get; set; }
        public int UserCodeChanged { get; set; }
        /// <summary>
        /// Status is a bare int beside the DocumentStatus object; nothing here keeps the two in
        /// step.
        /// </summary>
        public int Status { get; set; }
        public DocumentStatus DocumentStatus { get; set; }
        public int DocflowStatus { get; set; }
        public int ServiceFlags { get; set; }
        public int RouteId { get; set; }
        public int JournalRcd { get; set; }
        public int SizeNote { get; set; }
        public object Note { get; set; }
        public object Discussions { get; set; }
        public List<object> UserFields { get; set; }
        /// <summary>
        /// ViewModel holds untyped values by name, and readers have to cast each one themselves.
        /// </summary>
        public Dictionary<string, object> ViewModel { get; set; }
        public List<DocumentRoute> DocumentRoute { get; set; }
        public object ProcessGUID { get; set; }
        public long Bookmark { get; set; }
        public object NameDataBase { get; set; }
        public bool EditMode { get; set; }
        public int RecordMode { get; set; }
        public List<AttachmentLink> AttachmentLinks { get; set; }
        public bool Conversation { get; set; }
        public List<DocumentLink> DocumentLinks { get; set; }
        public bool BlankMode { get; set; }
        public long CspMask { get; set; }
        public long DocumentTypeDoc { get; set; }
        public long DocumentRcdDoc { get; set; }
        public bool IsPushedToRoute { get; set; }
        #region StoreInterface
        private long _idData;
        public long idData
        {
            // If Rcd is 0 at the first read, the result is 0 and the copy is retried next time.
            // Once Rcd is, say, 42, that value is cached, and a later Rcd of 7 still yields 42
            // unless idData is reset to 0.
            get { if (_idData == 0) _idData = Rcd; return _idData; }
            set { _idData = value; }
        }

        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetDocumentWorkflow };
        #endregion
    }
    /// <summary>
    /// Pairs an Rcd with a route list as its own store item. Given Rcd 42, both this item and a
    /// DocumentModel with Rcd 42 get ID 42 and differ only in RTYPE.
    /// </summary>
    public class DocumentRoutesStoreItem
    {
        /// <summary>
        /// Leaves Rcd at 0 and Data null, so idData stays 0 until Rcd or idData is set.
        /// </summary>
        public DocumentRoutesStoreItem() { }
        public DocumentRoutesStoreItem(long rcd, List<DocumentRoute> documentRoutes)
        {
            Rcd = rcd;
            // Keeps the caller's list reference, so later changes to that list show up in the next
            // Item.
            Data = documentRoutes;
        }
        public long Rcd { get; set; }
        public List<DocumentRoute> Data { get; set; }

        #region StoreInterface
        private long _idData;
        public long idData
        {
            get { if (_idData == 0) _idData = Rcd; return _idData; }
            set { _idData = value; }
        }

        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.DocumentRoutesWorkflow };
        #endregion
    }
    /// <summary>
    /// One route step. Its worker and alternate each appear twice: as FWorkerRcd with FWorkerFio
    /// and AlternateRcd with AlternateFio, and as the SelectObject properties FWorker and
    /// Alternate. Nothing here keeps the pairs consistent.
    /// </summary>
    public class DocumentRoute
    {
        public long Rcd { get; set; }
        public int DocumentCode { get; set; }
        public DateTime DocumentDate { get; set; }
        public int Stt { get; set; }
        public string SttNm { get; set; }
        public long Kpu_Rcd { get; set; }
        public long Kpu_Tn { get; set; }
        public string Kpu_Fio { get; set; }
        public string Kpu_CdPd { get; set; }
        public long KpuA_Rcd { get; set; }
        public long KpuA_Tn { get; set; }
        public object FWorkerFio { get; set; }
        public string Kpu_Photo { get; set; }
        public string Kpu_TelS { get; set; }
        public string Kpu_Email { get; set; }
        public bool Enabled { get; set; }
        public long DocRcd { get; set; }
        public long Priority { get; set; }
        public long RouteNum { get; set; }
        public long FWorkerRcd { get; set; }
        public object NameDataBase { get; set; }
        public bool EditMode { get; set; }
        public int RecordMode { get; set; }
        public object UserFields { get; set; }
        public object AttachmentLinks { get; set; }
        public bool Conversation { get; set; }
        public object DocumentLinks { get; set; }
        public bool BlankMode { get; set; }
        public object SSW_SeCd { get; set; }
        public object SSW_SeNm { get; set; }
        public string SSW_DolNm { get; set; }
        public string SSW_PdrNm { get; set; }
        public long AlternateRcd { get; set; }
        public object AlternateFio { get; set; }
        public long RouteIteration { get; set; }
        public long SenderRcd { get; set; }
        public DateTime RouteDate { get; set; }
        public object RouteComment { get; set; }
        public SelectObject Alternate { get; set; }
        public SelectObject FWorker { get; set; }
        
    }
    public class SelectObject
    {
        public long Rcd { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
    public class DocumentStatus
    {
        public long Rcd { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
    public class AttachmentLink
    {
        /// <summary>
        /// Although _idData is declared first here, it behaves as in the other store items but
        /// falls back to Id rather than Rcd.
        /// </summary>
        private long _idData;
        public long Id { get; set; }
        public string Name { get; set; }
        public string FileExtension { get; set; }
        public string FileName { get; set; }
        public int Type { get; set; }
        public int Res { get; set; }
        public string Content { get; set; }
        public string Sketch { get; set; }
        public long Size { get; set; }
        public object Links { get; set; }
        #region StoreInterface
        public long idData
        {
            get { if (_idData == 0) _idData = Id; return _idData; }
            set { _idData = value; }
        }
        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.AttachmentLinkWorkflow };
        #endregion
    }

    /// <summary>
    /// Shares BlankModel's fields except UserCodeCreated, with CodeDocument as int and Model as
    /// object, and it has no store item of its own.
    /// </summary>
    public class DocumentLink
    {
        public long Rcd { get; set; }
        public int CodeDocument { get; set; }
        public string NameDocument { get; set; }
        public long Id { get; set; }
        public long IdParent { get; set; }
        public object Model { get; set; }
    }
    /// <summary>
    /// Plain public fields that start at zero; nothing here validates or derives them.
    /// </summary>
    public class Parameters
    {
        public long prmDocFlwRcd;
        public long prmDFLAlternFWorkerRcd;
        public long prmDFLJournalID;
        public int prmDFLCdDoc;
        public int prmDFLAlternateMode;
        public int prmDFLAlternFlags;
        public int prmDFLSysOtlLevel;
        public int prmDFLSysOtlCodeN;
        public long prmDfTypeId;
    }

    /// <summary>
    /// Public-field record of three int ids and three bool flags, all zero or false by default.
    /// </summary>
    public class XmlInfo
    {
        public int moduleId;
        public int registryId;
        public int queryId;
        public bool isInherited;
        public bool isCreatedByUser;
        public bool isPrivate;
    }
}
