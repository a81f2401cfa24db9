/*
 * Declares role kinds and authentication modes as enums whose values are implicit, counting from
 * zero.
 */
namespace Core.Common
{
    public enum TRoleType
    {
        SYS,
        ORG
    }
    public enum AuthType
    {
        Cert,
        Login,
        Offline,
        Online,
        Self,
        none,
        enterprize,
        intAndLDAP,
        WWW,
        PING,
        PING_FAILED,
        FAILED,
        /// <summary>
        /// Pinned to -1, so it sits outside the 0 to 11 run; a zeroed AuthType reads as Cert.
        /// </summary>
        Demo = -1,
    }
}
