/*
 * BusinessProcessStampModel describes one stamp: its document code and date, text and font
 * styling, and the edit and record mode flags that other workflow models also carry.
 * BusinessProcessStamp wraps a list of these as Result and packs the whole list into one StoreItem
 * tagged BusinessProcessStampWorkflow.
 */
using System;
using System.Collections.Generic;
using Service.Models.Profile;
using Core.Common;
using static Core.Common.JSON;

namespace Service.Models.Workflow
{
    public class BusinessProcessStampModel
    {
        public long Rcd { get; set; }
        public long DocumentCode { get; set; }
        public DateTime DocumentDate { get; set; }
        public long Code { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string Color { get; set; }
        public string Font { get; set; }
        public int Size { get; set; }
        public string Weight { get; set; }
        public string Style { get; set; }
        public string NameDataBase { get; set; }
        public bool EditMode { get; set; }
        public int RecordMode { get; set; }
        public object UserFields { get; set; }
        public object AttachmentLinks { get; set; }
        public bool Conversation { get; set; }
        public string DocumentLinks { get; set; }
        public bool BlankMode { get; set; }
        public int CspMask { get; set; }
        public long DocumentTypeDoc { get; set; }
        public long DocumentRcdDoc { get; set; }
    }

    public class BusinessProcessStamp
    {
        public List<BusinessProcessStampModel> Result { get; set; }
        #region StoreInterface
        /// <summary>
        /// Starts at 1 rather than 0 and has no fallback, so every BusinessProcessStamp yields ID 1
        /// unless idData is set.
        /// </summary>
        private long _idData = 1;
        public long idData
        {
            get { return _idData; }
            set { _idData = value; }
        }
        /// <summary>
        /// Built anew on each read, so it serializes the Result list as it stands at that moment.
        /// </summary>
        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.BusinessProcessStampWorkflow };
        #endregion
    }
}
