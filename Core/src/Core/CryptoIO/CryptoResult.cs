/*
 * Holds a CryptoServices return code together with a text message for one crypto call.
 */
using Core.CryptoIO;

namespace Core.CryptoIO
{
    public class CryptoResult
    {
        public CryptoServices.CPReturnCodes Code
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }
    }
}
