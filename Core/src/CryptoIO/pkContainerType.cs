/*
 * Container kinds run from pkQLB 0 to pkUnknown 3, so a zeroed value reads as pkQLB.
 */
namespace CryptoIO
{
    public enum pkContainerType
    {
        pkQLB,
        pkBZ,
        pkASN,
        pkUnknown
    }
}
