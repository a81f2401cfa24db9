/*
 * Wraps one byte-array payload, exposed through the settable crdata property.
 */
namespace Core.ServerIO
{
    public class ApiCryptoEnvelope
    {
        public byte[] crdata { get; set; }

        public ApiCryptoEnvelope()
        {
        }
    }
}
