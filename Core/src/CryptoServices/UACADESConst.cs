namespace CryptoServices
{
    /**
     * CAdES profile verification results
     */
    public struct UACADESConst
    {
        public const int MAX_CADES_CERT = 20;
        public const int MAX_CADES_CRL = 20;
        public const int MAX_CADES_OCSP = 20;
        public const int MAX_ISSUER_DEPTH = 4;
        public const int MAX_CADES_CRL_REF = 10;
        public const int MAX_CADES_OCSP_REF = 10;
        /* Present signing time */
        public const int wfSigningTime = 0x0001;
        /* Present signature policiy (CAdES-EPES) */
        public const int wfPolicy = 0x0002;
        /* Present CPS URI Qualifier */
        public const int wfSPURI = 0x0004;
        /* Present User Notice Qualifier */
        public const int wfSPUserNotice = 0x0008;
        /* Present Content TimeStamp attribute */
        public const int wfContentTS = 0x0010;
        /* Content signature is valid */
        public const int vrContentSignatureOk = 0x0001;
        /* Unable to check content signature */
        public const int vrContentSignatureUnknown = 0x0002;
        /* Content signature is violated */
        public const int vrContentSignatureFail = 0x0004;
        /* Error during check content signature */
        public const int vrContentSignatureError = 0x0008;
        /* Content TimeStamp is valid */
        public const int vrContentTSOk = 0x0010;
        /* Unable to check Content TimeStamp */
        public const int vrContentTSUnknown = 0x0020;
        /* Content TimeStamp attribute is violated */
        public const int vrContentTSFail = 0x0040;
        /* Error during Content TimeStamp check */
        public const int vrContentTSError = 0x0080;
        /* Signature TimeStamp is valid */
        public const int vrSignatureTSOk = 0x0100;
        /* Unable to check CAdES-X Long validation data */
        public const int vrSignatureTSUnknown = 0x0200;
        /* Check on CAdES-C Time Stamp attribute or CAdES-X Long validation data is violated */
        public const int vrSignatureTSFail = 0x0400;
        /* Error during check on CAdES-C Time Stamp or CAdES-X Long validation data */
        public const int vrSignatureTSError = 0x0800;

        /* Return value RC_USC_OK, if result has all next flags */
        public static int HasContentSignature(int vr) { return (vr & 0x000F); }
        /* Return value RC_USC_OK, if result has all next flags */
        public static int HasContentTS(int vr) { return (vr & 0x00F0); }
        /* Return value RC_USC_OK, if result has all next flags */
        public static int HasSignatureTS(int vr) { return (vr & 0x0F00); }
        /* Return value RC_USC_CAdES_NO_REQUIRED_TSA, if result some of this flags */
        public static int HasUnknown(int vr) { return (vr & 0x222A); }
        /* Return value RC_USC_CAdES_CERT_FAIL, if result some of this flags */
        public static int HasFail(int vr) { return (vr & 0x4444); }
        /* Return value RC_USC_INTERNAL_ERROR, if result some of this flags */
        public static int HasError(int vr) { return (vr & 0x8888); }

        /// <summary>
        /// Flags take one nibble per check: content signature 0x000F, content time stamp 0x00F0,
        /// signature time stamp 0x0F00. The bits run Ok, Unknown, Fail, Error from low to high.
        /// Checks run in the order unknown, error, fail, so the first matching rule wins: 0x0006
        /// gives USC_BAD_SIGN from the unknown block. Unknown bits on time stamps alone are not
        /// mapped, so 0x0021 falls through to USC_OK, as do 0 and any value no rule matches.
        /// </summary>
        public static CPReturnCodes VrToCryptError(int vr)
        {
            // 0x0111 is all three Ok flags together; 0x0011 is neither exact value and goes on to
            // the checks below.
            if (vr == vrContentSignatureOk || vr == (vrContentSignatureOk | vrContentTSOk | vrSignatureTSOk))
            {
                return CPReturnCodes.USC_OK;
            }
            if ((HasUnknown(vr)) != 0)
            {
                if ((vr & vrContentSignatureUnknown) != 0)
                {
                    return CPReturnCodes.USC_BAD_SIGN;
                }
            }
            if ((HasError(vr)) != 0)
            {
                if ((vr & vrContentSignatureError) != 0)
                {
                    return CPReturnCodes.USC_BAD_SIGN;
                }
                if ((vr & vrContentTSError) != 0)
                {
                    return CPReturnCodes.USC_TS_DIFHASH;
                }
                if ((vr & vrSignatureTSError) != 0)
                {
                    return CPReturnCodes.USC_TS_DIFHASH;
                }
            }
            if ((HasFail(vr)) != 0)
            {
                if ((vr & vrContentSignatureFail) != 0)
                {
                    return CPReturnCodes.USC_BAD_SIGN;
                }
                if ((vr & vrContentTSFail) != 0)
                {
                    return CPReturnCodes.USC_TS_DIFHASH;
                }
                if ((vr & vrSignatureTSFail) != 0)
                {
                    return CPReturnCodes.USC_TS_DIFHASH;
                }
            }

            return CPReturnCodes.USC_OK;
        }
    }
}
