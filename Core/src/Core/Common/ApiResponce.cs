/*
 * Plain data carriers for API traffic, with no behavior of their own: a general response envelope
 * with a result string, a message, an untyped payload and two numeric codes; an error body with a
 * trace id; station data that nests a ConnectionSecurity pair beside a session token; a person
 * photo that keeps its raw bytes in Body; and a four-part version record with a schema string.
 */
using System;

namespace Core.Common
{
    public class ApiResponce
    {
        public string result { get; set; }
        public string message { get; set; }
        public object data { get; set; }
        public int statusCode { get; set; }
        public int userCode { get; set; }
    }

    public class ApiErrorResponce
    {        
        public string Errors { get; set; }
        public string Type { get; set; }
        public string Title { get; set; }
        public int Status { get; set; }
        public string TraceId { get; set; }        
    }

    public class StationData
    {
        public long Station { get; set; }
        public ConnectionSecurity ConnectionSecurity { get; set; }
        public string SessionToken { get; set; }
    }

    public class ConnectionSecurity
    {
        public int SecurityType { get; set; }
        public int SecurityPort { get; set; }
    }

    public class PersonPhoto
    {
        public long PersonRcd { get; set; }
        public byte Ext { get; set; }
        public string ExtStr { get; set; }
        public string FN { get; set; }

        public byte[] Body { get; set; }
    }

    public class SystemVersionDTO
    {
        public long Major { get; set; }
        public long Minor { get; set; }
        public long Micro { get; set; }
        public long Build { get; set; }
        /// <summary>
        /// Validation attributes limit Schema to 250 characters, while the four numeric parts have
        /// no bound.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(250)]
        public string Schema { get; set; }
    }
}
