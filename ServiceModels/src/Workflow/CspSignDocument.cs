/*
 * Plain record of a document's Rcd, the user, the date and the long codes TypeOpr and Res, with no
 * logic.
 */
using System;

namespace Service.Models.Workflow
{
    public class CspSignDocument
    {
        public long Rcd { get; set; }
        public long DocumentRcd { get; set; }
        public long UserCode { get; set; }
        public DateTime Date { get; set; }
        public long TypeOpr { get; set; }
        public long Res { get; set; }
    }
}
