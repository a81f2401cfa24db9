/*
 * Holds one page of tabular results. Three ResultField lists describe all, unique-key and visible
 * columns, Records holds rows as lists of untyped values, and Paging gives the counts. Item packs
 * it as GetDocumentsWorkflow.
 */
using Service.Models.Profile;
using System;
using System.Collections.Generic;
using Core.Common;
using static Core.Common.JSON;

namespace Service.Models.Workflow
{
    public class RespDocumentModel
    {
        /// <summary>
        /// A public field without fallback, so the StoreItem ID is 0 unless set.
        /// </summary>
        public long idData;
        public string Name { get; set; }
        public List<ResultField> ResultFields { get; set; }
        public List<ResultField> UniqueKeyFields { get; set; }
        public List<ResultField> VisibleFields { get; set; }
        public Paging Paging { get; set; }
        public List<List<object>> Records { get; set; }
        public object SummaryRow { get; set; }

        #region StoreInterface
        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetDocumentsWorkflow };
        #endregion
    }
    public class ResultField
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string AliasName { get; set; }
        public string Type { get; set; }
        public int Scale { get; set; }
        public int ColWidth { get; set; }
        public bool IsGroup { get; set; }
        public string Parent { get; set; }
    }
    public class Paging
    {
        public int Page { get; set; }
        public int PerPage { get; set; }
        public int PageCount { get; set; }
        /// <summary>
        /// PageCount and TotalCount are stored values; nothing here computes one from the other or
        /// from Records.
        /// </summary>
        public int TotalCount { get; set; }
    }
}
