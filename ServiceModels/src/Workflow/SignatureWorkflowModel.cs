/*
 * SignatureWorkflowModel records a signing operation. VerifyDocumentWorkflowModel reports a check
 * result with a list of Signatute entries, each holding signer details as strings.
 */
using System;
using System.Collections.Generic;

namespace Service.Models.Workflow
{
    public class SignatureWorkflowModel
    {
        public long Rcd { get; set; }
        public long DocumentRcd { get; set; }
        public long UserCode { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// TypeOpr and Res are int here but long in CspSignDocument, so copying values from that
        /// type needs an explicit narrowing conversion.
        /// </summary>
        public int TypeOpr { get; set; }
        public int Res { get; set; }
    }

    public class VerifyDocumentWorkflowModel
    {
        public string Message { get; set; }
        public bool IsDocumentValid { get; set; }
        public string Difference { get; set; }
        public int UserModify { get; set; }
        public List<Signatute> Signatutes { get; set; }
    }

    public class Signatute {
        public string SubjectIdentifier { get; set; }
        public string Fio { get; set; }
        public string Message { get; set; }
        public string TsTimeStamp { get; set; }
        public string Base64 { get; set; }
        public string Drfo { get; set; }
        public string Edrpou { get; set; }
        public string Org_name { get; set; }
        /// <summary>
        /// ValidFrom and ValidUntil are strings, so nothing here parses or compares them as dates.
        /// </summary>
        public string ValidFrom { get; set; }
        public string ValidUntil { get; set; }
    }
}
