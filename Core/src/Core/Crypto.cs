/*
 * Static facade over the crypto provider that holds the user's loaded key material and the
 * currently selected key (Cert). init has to run first. It copies key files from two
 * removable-storage folders into the certificate folder, then loads them twice: as certificate
 * items into UserCerts and as raw files into UserKeys. Most lookups here read those lists. A
 * KeyChek overload or SetDemoCert chooses Cert and stores its password on it, and the
 * parameterless Sign, Encrypt, Decrypt and ChangePass wrappers use that Cert and its Pass. Those
 * wrappers encode text as UTF-8, return results as Base64, and return an empty string when input
 * is missing or the provider yields nothing. Other members verify CAdES signatures and collect
 * signer data, map return codes to Ukrainian messages, pair secret keys with certificates, and
 * build new key containers and certificate requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CryptoIO;
using Core.Common;
using CSPLibNET;
using CryptoServices;

namespace Core
{
    public static class Crypto
    {
        /// <summary>
        /// Key chosen by KeyChek or SetDemoCert, or null when none is selected. Its Pass is the
        /// password the parameterless Sign, Encrypt, Decrypt and SignUA1 wrappers send to the
        /// provider.
        /// </summary>
        public static KeyItem Cert = null;
        /// <summary>
        /// Source for SetDemoCert, which makes this item the active Cert.
        /// </summary>
        public static KeyItem DemoCert = null;
        /// <summary>
        /// Together with Cert, gates Encrypt, Decrypt and isCanCrypt. Encrypt passes its CertBuf to
        /// the provider as the recipient certificate.
        /// </summary>
        private static KeyItem ServerCert = null;

        /// <summary>
        /// Raw key file bytes loaded by init, keyed by file name. KeyChek(item, pass) matches this
        /// key against KeyItem.KeyFileName. Null until init runs.
        /// </summary>
        private static Dictionary<string, byte[]> UserKeys = null;
        /// <summary>
        /// Certificate items loaded by init from the certificate folder. Key checks, GetPair,
        /// GetSignKey and GetCryptKey search this list in load order, and the first match wins.
        /// </summary>
        private static List<KeyItem> UserCerts = null;
        /// <summary>
        /// Replaced on every FindAllMatchedKeys call with the secret keys that accepted the
        /// password, each already linked to its certificates.
        /// </summary>
        public static List<SecretKey> SecretKeys = null;

        /// <summary>
        /// Rebuilt on every read, so callers get an independent list. It holds only signing-capable
        /// items, and only the first item for each Id. For example, three items with Ids 5, 5 and 7
        /// give two entries. The read throws if init has not run, because UserCerts is then null.
        /// </summary>
        public static List<KeyItem> Certificates
        {
            get
            {
                List<KeyItem> list = new List<KeyItem>();

                foreach (KeyItem cert in UserCerts.Where(c => c.CanSign))
                {
                    if (list.Where(c => c.Id == cert.Id).Count() == 0)
                        list.Add(cert);
                }

                return list;
            }
        }

        /// <summary>
        /// Counts loaded raw key files and returns 0 before init has created the dictionary.
        /// </summary>
        public static int KeysOnDisk
        {
            get
            {
                if (UserKeys == null) return 0;
                return UserKeys.Count;
            }
        }

        public static List<string> KeyNames
        {
            get
            {
                List<string> list = new List<string>();

                // Each dictionary key is cut at its last slash, and the slash is kept. For
                // example, "certs/ivan.zs2" becomes "/ivan.zs2".
                if (UserKeys != null && UserKeys.Count > 0)
                {
                    foreach (KeyValuePair<string, byte[]> pair in UserKeys)
                    {
                        string key = pair.Key;
                        key = key.Substring(key.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                        list.Add(key);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// True once init has loaded at least one certificate item. KeyChek and ChangePass refuse
        /// to work without one.
        /// </summary>
        public static bool isHasKey
        {
            get
            {
                if (UserCerts == null || UserCerts.Count == 0) return false;
                return true;
            }
        }

        /// <summary>
        /// Mirrors the guard in Encrypt and Decrypt: both the user key and the server certificate
        /// must be set.
        /// </summary>
        public static bool isCanCrypt
        {
            get
            {
                if (ServerCert == null || Cert == null) return false;
                return true;
            }
        }

        /// <summary>
        /// Finds the partner of a certificate: the same DRFO and certificate type, a serial number
        /// that matches except for its last two characters, and the opposite role. A signing item
        /// gets an encryption-capable partner, and any other item gets a signing-capable one.
        /// Returns the first hit in UserCerts, or null.
        /// </summary>
        public static KeyItem GetPair(KeyItem item)
        {
            KeyItem match = null;

            foreach (KeyItem key in UserCerts)
            {
                // Drops the final two characters before comparing. For example, serials "ABCD1201"
                // and "ABCD1202" both reduce to "ABCD12" and count as the same pair.
                string sn1 = key.SerialNumber.Substring(0, key.SerialNumber.Length - 2);
                string sn2 = item.SerialNumber.Substring(0, item.SerialNumber.Length - 2);

                if (key.DRFO == item.DRFO &&
                    key.CertType == item.CertType &&
                    sn1 == sn2 &&
                       (item.CanSign ? (key.CanCrypt) : (key.CanSign)))
                {
                    match = key;
                    break;
                }
            }

            return match;
        }

        private struct TServCert
        {
            public string serv_crt;
            public string demo_crt;
            public string demo_sk;
            public string demo_pwd;
        }

        /// <summary>
        /// Reloads all key state from disk and then invokes callback synchronously on the calling
        /// thread. It clears UserCerts and resets UserKeys before anything else, so a failure
        /// partway through leaves the previous keys gone.
        /// </summary>
        public static void init(Events.EmptyDelegate callback, bool checkkeys = true)
        {
            if (UserCerts != null)
            {
                if (UserCerts.Count > 0) UserCerts.Clear();
            }
            if (UserKeys == null) UserKeys = new Dictionary<string, byte[]>();
            else UserKeys.Clear();

            // The certificate folder is created before the import, because ImportKeys copies files
            // into it.
            if (!Config.PlatformInfo.DirectoryExists(Config.PlatformInfo.CertFolder))
                Config.PlatformInfo.CreateDirectory(Config.PlatformInfo.CertFolder);

            // Both removable-storage locations are imported before loading, so keys dropped there
            // in either form show up in the lists loaded below.
            Provider.ImportKeys(Config.PlatformInfo.sdcardCertFolder, Config.PlatformInfo.CertFolder);
            Provider.ImportKeys(Config.PlatformInfo.sdcardCertFolderCanonical, Config.PlatformInfo.CertFolder);

            // checkkeys is forwarded unchanged to Provider.LoadKeys. UserKeys is replaced by a
            // fresh dictionary from LoadKeyFiles, so the one cleared above is discarded.
            UserCerts = Provider.LoadKeys(Config.PlatformInfo.CertFolder, checkkeys);
            UserKeys = Provider.LoadKeyFiles(Config.PlatformInfo.CertFolder);

            callback();
        }

        /// <summary>
        /// Encodes the password as UTF-8 and asks the CSP to convert the password-protected key
        /// container into PFX bytes.
        /// </summary>
        public static byte[] ConvertJks(byte[] key, String pass)
        {
            byte[] passBytes = System.Text.Encoding.UTF8.GetBytes(pass);
            return CSP.ConvertPBKeyToPfx(key, passBytes);
        }

        /// <summary>
        /// Extracts the signed content from a CAdES buffer without verifying any signature.
        /// </summary>
        public static byte[] GetWithOutSignData(byte[] inBuf)
        {
            return new CADES(inBuf).getContent();
        }

        /// <summary>
        /// Convenience overload that keeps only signer certificates, signer timestamps and content.
        /// The content timestamp and OCSP details are discarded.
        /// </summary>
        public static CryptoIO.CryptoResult CadesCheckSign(byte[] inBuf, out List<byte[]> signersCert, out List<UATSInfo> signersTimestamp, out byte[] outBuf)
        {
            return CadesCheckSign(inBuf, out signersCert, out UATSInfo contentTimestamp, out signersTimestamp, out List<UAOCSPCertInfo> signersOCSP, out outBuf);
        }

        /// <summary>
        /// Verifies a CAdES buffer and, on success, fills one entry per signer in signersCert,
        /// signersTimestamp and signersOCSP. The three lists share the same order. outBuf receives
        /// the signed content. A CryptoLibException is turned into a result code and message
        /// instead of being rethrown. Any list entries added before the exception stay in the out
        /// lists.
        /// </summary>
        public static CryptoIO.CryptoResult CadesCheckSign(byte[] inBuf,
                                                  out List<byte[]> signersCert,
                                                  out UATSInfo contentTimestamp,
                                                  out List<UATSInfo> signersTimestamp,
                                                  out List<UAOCSPCertInfo> signersOCSP,
                                                  out byte[] outBuf)
        {
            CryptoIO.CryptoResult result = new CryptoIO.CryptoResult();
            signersCert = null;
            contentTimestamp = new UATSInfo();
            // Status -1 marks "no content timestamp". It survives when no signer carries one.
            contentTimestamp.status = -1;
            signersTimestamp = null;
            signersOCSP = null;
            outBuf = null;

            try
            {
                CADES cades = new CADES(inBuf);
                //тут массив ошибок
                int[] errorArr = cades.verify();
                int signerCount = cades.getSignerCount();

                // A missing or empty status array is reported as a corrupt buffer. With a
                // non-empty array but zero signers, the method returns the result unchanged, with
                // the lists and outBuf left null.
                if (errorArr == null || !errorArr.Any())
                {
                    return FillCryptoResult(result, CPReturnCodes.USC_BUFFER_CORRUPT);
                }

                if (signerCount > 0)
                {
                    // Fails on the first signer whose status does not translate to USC_OK. For
                    // example, if the second of three signers fails, its error is returned and no
                    // lists are filled.
                    for (int i = 0; i < signerCount; i++)
                    {
                        CPReturnCodes error = UACADESConst.VrToCryptError(errorArr[i]);

                        if (error != CPReturnCodes.USC_OK)
                        {
                            return FillCryptoResult(result, error);
                        }
                    }

                    signersCert = new List<byte[]>(signerCount);
                    signersTimestamp = new List<UATSInfo>(signerCount);
                    signersOCSP = new List<UAOCSPCertInfo>(signerCount);

                    foreach (UACADESInfo cadesInfo in cades.getInfos())
                    {
                        UATSInfo signerTimestamp = new UATSInfo();
                        UAOCSPCertInfo signerOCSP = new UAOCSPCertInfo();

                        byte[] cert = cadesInfo.getSignerCert();

                        // Each signer carrying a content timestamp overwrites the earlier one, so
                        // the last such signer decides contentTimestamp.
                        if (cadesInfo.contentTS != null)
                        {
                            contentTimestamp = CSP.GetTSResponseInfo(cadesInfo.contentTS);
                        }
                        //timestamp
                        if (cadesInfo.signatureTS != null)
                            signerTimestamp = CSP.GetTSResponseInfo(cadesInfo.signatureTS);
                        else signerTimestamp.status = -1;

                        // Defaults to UNKNOWN when the signer has no embedded OCSP responses, or
                        // when none of them names this certificate.
                        signerOCSP.certStatus = (int)UAOCSPCertificateStatus.UA_CERT_STATUS_UNKNOWN;
                        if (cadesInfo.ocsps.Length > 0)
                        {
                            UACertificateInfo certInfo = CSP.GetCertificateInfo(cert);
                            foreach (byte[] ocResp in cadesInfo.ocsps)
                            {
                                if (ocResp != null && ocResp.Length > 0)
                                {

                                    UAOCSPResponseInfo resInfo = CSP.GetOCSPResponseInfo(ocResp); // ocspresponseinfo
                                    // An OCSP response is tied to the signer by comparing its
                                    // certID with the signer certificate's serial number. The
                                    // first matching response is used.
                                    if (resInfo.certID == certInfo.serialNumber)
                                    {
                                        signerOCSP = new UAOCSPCertInfo
                                        {
                                            certID = resInfo.certID,
                                            certStatus = resInfo.certStatus,
                                            revocationDate = resInfo.revocationDate,
                                            crlReason = resInfo.crlReason,
                                            thisUpdate = resInfo.thisUpdate,
                                            issuerNameHash = resInfo.issuerNameHash,
                                            issuerKeyHash = resInfo.issuerKeyHash
                                        };
                                        break;
                                    }
                                }
                            }
                        }

                        signersCert.Add(cert);
                        signersTimestamp.Add(signerTimestamp);
                        signersOCSP.Add(signerOCSP);

                        // Only the first signer's content is returned. Content from later signers
                        // is ignored.
                        if (outBuf == null) outBuf = cadesInfo.getContent();
                    }

                }
            }
            catch (CryptoLibException e)
            {
                FillCryptoResult(result, e);
            }
            return result;
        }

        /// <summary>
        /// Sets the code and its matching message on the result and returns the same object, so
        /// callers can return it in one expression.
        /// </summary>
        private static T FillCryptoResult<T>(T cr, CPReturnCodes code, CPTokenReturnCodes cspCode = CPTokenReturnCodes.CKR_OK) where T : CryptoIO.CryptoResult
        {
            cr.Code = code;
            cr.Message = GetCPReturnCodeDescCrypto(cr.Code, cspCode);
            return cr;
        }

        private static T FillCryptoResult<T>(T cr, CryptoLibException e) where T : CryptoIO.CryptoResult
        {
            // The raw library error code is translated into a CPReturnCodes value. It is also
            // passed as the token code, so token-specific messages can be chosen when the
            // translation yields USC_ERROR_TOKEN.
            cr.Code = CryptoCspErrors.TranslateError(e.getErrorCode());
            cr.Message = GetCPReturnCodeDescCrypto(cr.Code, (CPTokenReturnCodes)e.getErrorCode());
            return cr;
        }

        /// <summary>
        /// Maps a return code to a user-facing Ukrainian message. Any code not listed here yields
        /// an empty string, and so does any token code not listed.
        /// </summary>
        private static string GetCPReturnCodeDescCrypto(CPReturnCodes code, CPTokenReturnCodes cspCode = CPTokenReturnCodes.CKR_OK)
        {
            switch (code)
            {
                case CPReturnCodes.USC_BUFFER_EMPTY:
                    return "Буфер порожній";
                case CPReturnCodes.USC_DLL_NOT_LOADED:
                    return "DLL не ініціалізовано";
                case CPReturnCodes.USC_BAD_CERT:
                    return "Помилка отримання інформаціі з сертифікату";
                case CPReturnCodes.USC_CERT_NOT_ALLOWED:
                    return "Даний сертифікат не може використовуватися для виконання операції";
                case CPReturnCodes.USC_PWD_CANCELLED:
                    return "Відміна введення пароля";
                case CPReturnCodes.USC_SK_NOT_MATCH:
                    return "Не збігається пара сертифікат - секретний ключ";
                case CPReturnCodes.USC_SK_CORRUPT:
                    return "Некоректний формат секретного ключа";
                case CPReturnCodes.USC_BAD_PASSWORD:
                    return "Вказано невірний пароль";
                case CPReturnCodes.USC_BAD_BUFFER:
                    return "Некоректний формат буфера, відсутня ідент. сигнатура";
                case CPReturnCodes.USC_BUFFER_CORRUPT:
                    return "Некоректний формат буфера";
                case CPReturnCodes.USC_BAD_SIGN:
                    return "Невірний підпис";
                case CPReturnCodes.USC_INTERNAL_ERR:
                    return "Внутрішня помилка перевірки підпису";
                case CPReturnCodes.USC_BAD_CRC:
                    return "Помилка перевірки цілістності: буфер пошкоджено";
                case CPReturnCodes.USC_SGN_BLK_DIF:
                    return "Блоки підписів зашифрованого та незашифрованого документа не збігаються";
                case CPReturnCodes.USC_CHK_ROOT_CERT:
                    return "Помилка перевірки сертифіката кореневим сертифікатом АЦСК";
                case CPReturnCodes.USC_TOK_BAD_PASSWORD:
                    return "Неправильний пароль. Кількість спроб вводу пароля обмежено виробником. У разі перевищення ліміту спроб захищений носій буде заблоковано. Будьте уважними.";
                case CPReturnCodes.USC_TS_ALG_HASH:
                    return "Алгоритм хешування не підтримується";
                case CPReturnCodes.USC_TS_ENC_REQ:
                    return "Помилка кодування запиту";
                case CPReturnCodes.USC_TS_ENC_SHELL:
                    return "Помилка кодування оболонки";
                case CPReturnCodes.USC_TS_NO_HASH:
                    return "Немає хеш-коду";
                case CPReturnCodes.USC_TS_SOCK:
                    return "Помилка сокета";
                case CPReturnCodes.USC_TS_ANSWER:
                    return "Помилка відповіді сервера";
                case CPReturnCodes.USC_TS_DIFHASH:
                    return "Позначка часу не відповідає документу";
                case CPReturnCodes.USC_USER_REJECT:
                    return "Користувач відмовився від операції";
                case CPReturnCodes.USC_USER_BUSY:
                    return "Користувач знаходиться в процесі обробки відповіді сервера";
                case CPReturnCodes.USC_NO_FILE_CERT:
                    return "Відсутній файл сертифікату";
                case CPReturnCodes.USC_NO_FILE_SK:
                    return "Відсутній файл секретного ключа";
                case CPReturnCodes.USC_CA_UNDEFINED:
                    return "Неможливо визначити тип АЦСК";
                case CPReturnCodes.USC_INVALIDXML:
                    return "Некоректний XML запиту";
                case CPReturnCodes.USC_INVALIDPRM:
                    return "Некоректні параметри запиту";
                case CPReturnCodes.USC_NOSIGNBEFCRYPT:
                    return "Відсутній підпис перед зашифрованим блоком";
                case CPReturnCodes.USC_NO_FILE_REQ:
                    return "Відсутній файл заявки";
                case CPReturnCodes.INTERNET_ABSENT:
                    return "Відсутній доступ до Інтернет";
                case CPReturnCodes.USC_ERROR_TOKEN:
                    // Clears the CKR_VENDOR bits before matching, so a vendor-flagged code such as
                    // CKR_VENDOR combined with CKR_PIN_INCORRECT is treated as plain
                    // CKR_PIN_INCORRECT.
                    switch (cspCode & ~CPTokenReturnCodes.CKR_VENDOR)
                    {
                        case CPTokenReturnCodes.CKR_DEVICE_MEMORY:
                            return "На захищеному носії закінчилась пам'ять";
                        case CPTokenReturnCodes.CKR_PIN_INCORRECT:
                        case CPTokenReturnCodes.CKR_PIN_LEN_RANGE:
                        case CPTokenReturnCodes.CKR_PIN_INVALID:
                            return "Неправильний пароль. Кількість спроб вводу пароля обмежено виробником. У разі перевищення ліміту спроб захищений носій буде заблоковано. Будьте уважними!";
                        case CPTokenReturnCodes.CKR_PIN_LOCKED:
                        case CPTokenReturnCodes.CKR_PIN_EXPIRED:
                            return "Неправильний пароль. Ваш захищений носій заблоковано";
                        case CPTokenReturnCodes.CKR_TOKEN_NOT_PRESENT:
                            return "Захищений носій відсутній";
                        default:
                            return "";
                    }
                default:
                    return "";
            }
        }

        /// <summary>
        /// Makes DemoCert the active key. If DemoCert is null, Cert becomes null too.
        /// </summary>
        public static void SetDemoCert()
        {
            Crypto.Cert = DemoCert;
        }
        /// <summary>
        /// Tries the password on each loaded certificate in order. The first success becomes Cert,
        /// with the password stored on it. Cert is cleared first, so a failed call leaves no key
        /// selected. On failure it returns the result of the last item tried, and ERROR_OVER when
        /// nothing is loaded.
        /// </summary>
        public static KeyItem.CheckResult KeyChek(string pass)
        {
            if (!isHasKey) return KeyItem.CheckResult.ERROR_OVER;

            Cert = null;

            KeyItem.CheckResult result = KeyItem.CheckResult.ERROR_OVER;
            foreach (KeyItem item in UserCerts)
            {
                result = item.Check(Encoding.UTF8.GetBytes(pass));
                if (result == KeyItem.CheckResult.SUCCESS)
                {
                    Cert = item;
                    Cert.Pass = pass;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the identifier string stored at the head of a BZ or QLB key container. It returns
        /// an empty string for null data, ASN containers, unrecognised headers and any exception
        /// while reading.
        /// </summary>
        public static string GetKeyIdentifier(byte[] data, string pass)
        {
            string identifier = "";

            if (data == null) return identifier;

            pkContainerType keyType = Provider.GetContainerType(data);
            try
            {
                switch (keyType)
                {
                    case pkContainerType.pkBZ:
                    case pkContainerType.pkQLB:
                        int startPos = 0;

                        // The QLB signature is tested before the BZ one whatever type
                        // GetContainerType reported. The matching signature's length is how many
                        // leading bytes are skipped before the length-prefixed identifier.
                        if (Envelope.CheckSignature(Envelope.QLB_PRIVATE_KEY, data)) startPos = Envelope.QLB_PRIVATE_KEY.Length;
                        else if (Envelope.CheckSignature(Envelope.BZ_PRIVATE_KEY, data)) startPos = Envelope.BZ_PRIVATE_KEY.Length;
                        else return identifier;

                        using (MemoryStream memStream = new MemoryStream(data))
                        {
                            using (EnvelopeInputStream inStream = new EnvelopeInputStream(memStream))
                            {
                                inStream.SkipBytes(startPos);
                                byte[] id = inStream.ReadBufIntSize();

                                identifier = Encoding.UTF8.GetString(id, 0, id.Length);
                            }
                        }
                        break;

                    case pkContainerType.pkASN:
                        break;

                    default:
                        identifier = "";
                        break;
                }
            }
            catch (Exception)
            {
                return identifier;
            }

            return identifier;
        }

        /// <summary>
        /// Checks the password against the key file that belongs to item, found in UserKeys by
        /// KeyFileName. On success, item becomes Cert with its password and container type. It
        /// returns ERROR_DATA when no file entry matches.
        /// </summary>
        public static KeyItem.CheckResult KeyChek(KeyItem item, string pass)
        {
            KeyItem.CheckResult result = KeyItem.CheckResult.ERROR_DATA;
            byte[] passBytes = Encoding.UTF8.GetBytes(pass);

            foreach (KeyValuePair<string, byte[]> pair in UserKeys)
            {
                byte[] keyBytes = pair.Value;

                if (keyBytes == null) continue;

                if (pair.Key != item.KeyFileName) continue;

                pkContainerType keyType = Provider.GetContainerType(keyBytes);
                switch (keyType)
                {
                    case pkContainerType.pkQLB:
                    case pkContainerType.pkBZ:
                        // Only this branch clears Cert before checking. A BZ or QLB failure
                        // therefore leaves no key selected, while an ASN failure keeps the
                        // previous Cert.
                        Cert = null;
                        if (!item.SetCont(keyBytes, pair.Key))
                            continue;

                        result = item.Check(Encoding.UTF8.GetBytes(pass));

                        if (result != KeyItem.CheckResult.SUCCESS)
                            continue;

                        Cert = item;
                        Cert.Pass = pass;
                        Cert.ContainerType = keyType;
                        break;
                    case pkContainerType.pkASN:
                        try
                        {
                            // The ASN container is treated as PFX. Every key file inside must form
                            // a pair with item's certificate, and the first mismatch returns
                            // WRONG_PASS at once rather than trying the rest.
                            int count = CSP.PfxGetFileCount(keyBytes, passBytes, 2);
                            for (int i = 0; i < count; i++)
                            {
                                byte[] keyFile = CSP.PfxGetFile(keyBytes, passBytes, 2, i);
                                if (!CSP.CheckKeyPair(item.CertBuf, keyFile, passBytes))
                                    return KeyItem.CheckResult.WRONG_PASS;

                                item.SetContBuf(keyFile, pair.Key);
                                result = item.Check(passBytes);
                                if (result != KeyItem.CheckResult.SUCCESS)
                                    continue;

                                Cert = item;
                                Cert.Pass = pass;
                                Cert.ContainerType = keyType;
                                // A copy of the whole original container is kept alongside the
                                // extracted key, so later changes to the UserKeys bytes do not
                                // affect it.
                                Cert.ASNBuffer = Util.GetClone(keyBytes);
                                return result;
                            }
                        }
                        catch (Exception e)
                        {
                            // When the PFX read throws, the container is retried as an IIT
                            // container converted to QL format, and only the first converted
                            // element is used. An exception here returns WRONG_PASS. A failed
                            // check falls through: the original exception is logged and the next
                            // file is tried.
                            try
                            {
                                byte[][] converted = CSP.ConvertIITContainerToQL(keyBytes, passBytes);
                                if (!CSP.CheckKeyPair(item.CertBuf, converted[0], passBytes))
                                    return KeyItem.CheckResult.WRONG_PASS;

                                item.SetContBuf(converted[0], pair.Key);
                                result = item.Check(passBytes);
                                if (result == KeyItem.CheckResult.SUCCESS)
                                {
                                    Cert = item;
                                    Cert.Pass = pass;
                                    Cert.ContainerType = keyType;
                                    Cert.ASNBuffer = Util.GetClone(keyBytes);
                                    return result;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.LogException("PfxGetFileCount", ex);
                                return KeyItem.CheckResult.WRONG_PASS;
                            }
                            Logger.LogException("PfxGetFileCount", e);
                        }
                        continue;
                    default:
                        continue;
                }

                // Reached only after a BZ or QLB success breaks out of the switch, so no later
                // files are examined.
                break;
            }

            return result;
        }

        /// <summary>
        /// Opens every loaded key file with the password and keeps those that accept it. It then
        /// links each kept key to every certificate that matches it, replaces SecretKeys with the
        /// kept keys, and returns the list they were copied from. Null file entries are skipped.
        /// With no match, both lists end up empty.
        /// </summary>
        public static List<SecretKey> FindAllMatchedKeys(string pass)
        {
            List<SecretKey> keylist = new List<SecretKey>();

            foreach (KeyValuePair<string, byte[]> pair in UserKeys)
            {
                byte[] keyBytes = pair.Value;

                if (keyBytes != null)
                {
                    SecretKey sk = new SecretKey(keyBytes, pair.Key);

                    if (sk.CheckPassword(pass) == KeyItem.CheckResult.SUCCESS)
                    {
                        keylist.Add(sk);
                    }
                }
            }

            SecretKeys = null;

            SecretKeys = new List<SecretKey>();
            if (keylist.Count > 0)
                SecretKeys.AddRange(keylist);

            foreach (SecretKey sk in SecretKeys)
            {
                foreach (KeyItem item in UserCerts)
                {
                    // An item that already has a container is linked by comparing its SubjectKeyId
                    // with the secret key's PublicKeyId. The comparison is ordinal and
                    // case-sensitive through string.Compare.
                    if (item.HasCont())
                    {
                        if ((sk.ContainerType == pkContainerType.pkBZ ||
                            sk.ContainerType == pkContainerType.pkQLB ||
                            sk.ContainerType == pkContainerType.pkASN) &&
                            string.Compare(item.SubjectKeyId, sk.PublicKeyId) == 0)
                        {
                            sk.SetCertificate(item.CertBuf);
                            sk.Certificates.Add(item);
                        }
                    }
                    else
                    {
                        if (sk.ContainerType == pkContainerType.pkASN)
                        {
                            // An ASN secret key can hold several keys. Keys[i] pairs with
                            // SubjectKeyIdentifiers[i], and a matching identifier loads that key
                            // into the certificate item as its container.
                            for (int i = 0; i < sk.Keys.Count; i++)
                            {
                                byte[] tmpKeyBytes = sk.Keys[i];
                                string subjectKeyIdKey = sk.SubjectKeyIdentifiers[i];
                                if (item.SubjectKeyId.Equals(subjectKeyIdKey))
                                {
                                    item.SetContBuf(tmpKeyBytes, sk.FileName);

                                    sk.SetCertificate(item.CertBuf);
                                    if (!sk.Certificates.Contains(item))
                                    {
                                        sk.Certificates.Add(item);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For BZ and QLB keys, the certificate is linked only if SetCont
                            // accepts the key for that item. Contains stops the same item being
                            // added twice.
                            if (item.SetCont(sk.Key, sk.FileName))
                            {
                                sk.SetCertificate(item.CertBuf);

                                if (!sk.Certificates.Contains(item))
                                {
                                    sk.Certificates.Add(item);
                                }
                            }
                        }
                    }
                }
            }

            return keylist;
        }
        /// <summary>
        /// Encrypts UTF-8 text from the selected key to the server certificate and returns Base64.
        /// It returns an empty string when the text, ServerCert or Cert is missing, or when the
        /// provider returns nothing.
        /// </summary>
        public static string Encrypt(string data)
        {
            if (string.IsNullOrEmpty(data) || ServerCert == null || Cert == null) return string.Empty;
            return Encrypt(data, Cert, ServerCert, Cert.Pass);
        }
        private static string Encrypt(string data, KeyItem keyuser, KeyItem keyserv, string pass)
        {
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            // keyuser is a local copy of the reference, so if the provider reassigns it through
            // ref, Cert does not change.
            byte[] enc = Provider.EncryptData(toByeArray, ref keyuser, passByeArray, keyserv.CertBuf);

            if (enc == null || enc.Length == 0) return string.Empty;
            return Convert.ToBase64String(enc);
        }
        /// <summary>
        /// Like Encrypt, but the recipient certificate comes as raw bytes and the provider builds a
        /// P7E envelope. Unlike Encrypt, there is no guard, so Cert must already be selected.
        /// </summary>
        public static string EncryptP7E(string data, byte[] servcert)
        {
            return EncryptP7E(data, Cert, servcert, Cert.Pass);
        }
        private static string EncryptP7E(string data, KeyItem keyuser, byte[] keyserv, string pass)
        {
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            byte[] enc = Provider.EncryptDataP7E(toByeArray, ref keyuser, passByeArray, keyserv);

            if (enc == null || enc.Length == 0) return string.Empty;
            return Convert.ToBase64String(enc);
        }
        /// <summary>
        /// Decodes Base64 input, restores the original with the selected key, and returns it as
        /// UTF-8 text. It requires both ServerCert and Cert, like Encrypt, and returns an empty
        /// string on empty input or empty output.
        /// </summary>
        public static string Decrypt(string data)
        {
            if (string.IsNullOrEmpty(data) || ServerCert == null || Cert == null) return string.Empty;
            return Decrypt(data, Cert, Cert.Pass);
        }
        private static string Decrypt(string data, KeyItem key, string pass)
        {
            byte[] toByeArray = Convert.FromBase64String(data);
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            byte[] dec = Provider.GetOriginal(toByeArray, ref key, passByeArray);

            if (dec == null || dec.Length == 0) return string.Empty;
            return Encoding.UTF8.GetString(dec, 0, dec.Length);
        }

        /// <summary>
        /// Signs UTF-8 text with the selected key and its stored password and returns Base64, or an
        /// empty string when there is no text, no Cert, or no signature.
        /// </summary>
        public static string Sign(string data)
        {
            if (string.IsNullOrEmpty(data) || Cert == null) return string.Empty;
            return Sign(data, Cert, Cert.Pass);
        }
        private static string Sign(string data, KeyItem key, string pass)
        {
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            byte[] sign = Provider.SignData(toByeArray, ref key, passByeArray);

            if (sign == null || sign.Length == 0) return string.Empty;
            return Convert.ToBase64String(sign);
        }
        /// <summary>
        /// Signs with the first loaded key that accepts Cert's password and can sign, which may be
        /// a different item than Cert itself. The password is copied onto that key before signing.
        /// </summary>
        public static string SignUA1(string data)
        {
            if (string.IsNullOrEmpty(data) || Cert == null) return string.Empty;
            KeyItem key = GetSignKey(Cert.Pass);
            key.Pass = Cert.Pass;
            return SignUA1(data, key, key.Pass);
        }
        public static string SignUA1(KeyItem key, string data)
        {
            if (string.IsNullOrEmpty(data) || key == null) return string.Empty;
            return SignUA1(data, key, key.Pass);
        }
        private static string SignUA1(string data, KeyItem key, string pass)
        {
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            byte[] sign = Provider.SignDataUA1(toByeArray, ref key, passByeArray);

            if (sign == null || sign.Length == 0) return string.Empty;
            return Convert.ToBase64String(sign);
        }
        /// <summary>
        /// Unlike the other signing wrappers, this one expects data that is already Base64. It
        /// decodes the data before signing rather than encoding it as UTF-8.
        /// </summary>
        public static string SignWorkflow(string data)
        {
            if (string.IsNullOrEmpty(data) || Cert == null) return string.Empty;
            return SignWorkflow(data, Cert, Cert.Pass);
        }
        public static string SignP7S(string data)
        {
            if (string.IsNullOrEmpty(data) || Cert == null) return string.Empty;
            return SignP7S(data, Cert, Cert.Pass);
        }
        /// <summary>
        /// Same as SignP7S, but both the data and the password are encoded as windows-1251 instead
        /// of UTF-8.
        /// </summary>
        public static string SignP7S_1251(string data)
        {
            if (string.IsNullOrEmpty(data) || Cert == null) return string.Empty;
            return SignP7S_1251(data, Cert, Cert.Pass);
        }
        /// <summary>
        /// Signs raw bytes with Cert. The static field is passed by ref, so anything the provider
        /// assigns through that reference replaces Crypto.Cert. Cert must be selected, because only
        /// the data is checked.
        /// </summary>
        public static string SignP7S(byte[] data)
        {
            if (data == null || (data != null && data.Length == 0)) return string.Empty;
            byte[] passByeArray = Encoding.UTF8.GetBytes(Cert.Pass);
            byte[] sign = Provider.SignP7S(data, ref Cert, passByeArray);

            if (sign == null || sign.Length == 0) return string.Empty;
            return Convert.ToBase64String(sign);
        }
        public static string SignP7S(KeyItem key, string data)
        {
            if (string.IsNullOrEmpty(data) || key == null) return string.Empty;
            return SignP7S(data, key, key.Pass);
        }
        private static string SignWorkflow(string data, KeyItem key, string pass)
        {
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            byte[] toByeArray = Convert.FromBase64String(data);
            byte[] sign = Provider.SignWorkflow(toByeArray, ref key, passByeArray);

            if (sign == null || sign.Length == 0) return string.Empty;
            return Convert.ToBase64String(sign);
        }
        private static string SignP7S(string data, KeyItem key, string pass)
        {
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            byte[] sign = Provider.SignP7S(toByeArray, ref key, passByeArray);

            if (sign == null || sign.Length == 0) return string.Empty;
            return Convert.ToBase64String(sign);
        }

        private static string SignP7S_1251(string data, KeyItem key, string pass)
        {
            var encoding = Encoding.GetEncoding("windows-1251");
            byte[] passByeArray = encoding.GetBytes(pass);
            byte[] toByeArray = encoding.GetBytes(data);
            byte[] sign = Provider.SignP7S(toByeArray, ref key, passByeArray);

            if (sign == null || sign.Length == 0) return string.Empty;
            return Convert.ToBase64String(sign);
        }

        /// <summary>
        /// Collects embedded certificates by asking for index 0, 1, 2 and so on until the CSP
        /// returns null, then extracts the signed content. For example, a signature with two
        /// certificates makes three certificate calls.
        /// </summary>
        public static void ParseP7S(byte[] signed, out List<byte[]> certs, out byte[] data)
        {
            certs = new List<byte[]>();
            int i = 0;
            byte[] cert = CSP.GetSignedDataCertificate(signed, i);
            while (cert != null)
            {
                certs.Add(cert);
                i++;
                cert = CSP.GetSignedDataCertificate(signed, i);
            }
            data = CSP.GetSignedDataContent(signed);
        }

        /// <summary>
        /// Converts an IIT key container, with its certificate and UTF-8 password, and returns a
        /// copy of the first converted element. Any exception yields null.
        /// </summary>
        public static byte[] ConvertIITKey(byte[] key, byte[] cert, string pass)
        {
            byte[] result = null;
            try
            {
                byte[][] converted = CSP.ConvertIITContainerToUC(key, Encoding.UTF8.GetBytes(pass), cert);
                result = new byte[converted[0].Length];
                Array.Copy(converted[0], result, converted[0].Length);
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Signs UTF-8 text with an explicitly given key and password. A null key or a null
        /// signature yields an empty string.
        /// </summary>
        public static string SignExternal(string data, KeyItem key, string pass)
        {
            if (key == null) return string.Empty;
            byte[] passByeArray = Encoding.UTF8.GetBytes(pass);
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            byte[] sign = Provider.SignExternalData(toByeArray, ref key, passByeArray);
            if (sign != null) return Convert.ToBase64String(sign);
            else return string.Empty;
        }
        /// <summary>
        /// Without a session key, the text is returned unchanged, so callers get plaintext back.
        /// Otherwise it encrypts with the Base64-decoded session key.
        /// </summary>
        public static string SymmetricEncrypt(string data)
        {
            if (string.IsNullOrEmpty(CurentUser.sessionKey)) return data;
            return SymmetricEncrypt(data, CurentUser.sessionKey);
        }
        /// <summary>
        /// key must be Base64. The UTF-8 text is encrypted symmetrically (true selects encryption)
        /// and returned as Base64, or as an empty string when the provider returns nothing.
        /// </summary>
        public static string SymmetricEncrypt(string data, string key)
        {
            byte[] keyed = Convert.FromBase64String(key);
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            byte[] enc = Provider.Symmetric(toByeArray, true, keyed);

            if (enc == null || enc.Length == 0) return string.Empty;
            return Convert.ToBase64String(enc);
        }
        /// <summary>
        /// Mirrors SymmetricEncrypt: without a session key the input comes back untouched.
        /// </summary>
        public static string SymmetricDecrypt(string data)
        {
            if (string.IsNullOrEmpty(CurentUser.sessionKey)) return data;
            return SymmetricDecrypt(data, CurentUser.sessionKey);
        }
        /// <summary>
        /// Both key and data are Base64. The decrypted bytes are read as UTF-8, and an empty result
        /// becomes an empty string.
        /// </summary>
        public static string SymmetricDecrypt(string data, string key)
        {
            byte[] keyed = Convert.FromBase64String(key);
            byte[] toByeArray = Convert.FromBase64String(data);
            byte[] dec = Provider.Symmetric(toByeArray, false, keyed);

            if (dec == null || dec.Length == 0) return string.Empty;
            return Encoding.UTF8.GetString(dec, 0, dec.Length);
        }
        /// <summary>
        /// Changes the password of the selected key only. It returns false when no keys are loaded
        /// or no key is selected.
        /// </summary>
        public static bool ChangePass(string oldpwd, string newpwd)
        {
            if (!isHasKey) return false;
            if (Cert == null) return false;

            return Cert.ChangePass(Encoding.UTF8.GetBytes(oldpwd), Encoding.UTF8.GetBytes(newpwd));
        }
        /// <summary>
        /// Hashes the UTF-8 bytes with CryptoIO.MD5Core and returns the digest as Base64.
        /// </summary>
        public static string Hash(string data)
        {
            byte[] toByeArray = Encoding.UTF8.GetBytes(data);
            return Convert.ToBase64String(CryptoIO.MD5Core.GetHash(toByeArray));
        }
        /// <summary>
        /// Copies the CSP's certificate description into TUACertificateInfo, renaming fields along
        /// the way. For example, validAfter and validBefore become dtBeg and dtEnd, locality
        /// becomes Rayon, province becomes Obl, and commonName becomes Name.
        /// </summary>
        public static TUACertificateInfo GetCertInfo(byte[] cert)
        {
            TUACertificateInfo result = new TUACertificateInfo();
            UACertificateInfo res = CSP.GetCertificateInfo(cert);
            result.accessCaIssuers = res.accessCaIssuers;
            result.accessCaRepository = res.accessCaRepository;
            result.accessOCSP = res.accessOCSP;
            result.accessTimeStamping = res.accessTimeStamping;
            result.amount = res.amount;
            result.authorityKeyIdentifier = res.authorityKeyIdentifier;
            result.BasicConstraints = res.basicConstraints;
            result.CRLDistributionPoints = res.crlDistributionPoints;
            result.currencyCode = res.currencyCode;
            result.dtBeg = res.validAfter;
            result.dtEnd = res.validBefore;
            result.exponent = res.exponent;
            result.ExtKeyUsage = res.extKeyUsage;
            result.hasLimitValue = res.limitValue;
            result.isQualified = res.isQualified();
            result.issuer = res.issuer;
            result.issuerID = res.issuerID;
            result.KeyUsage = res.keyUsage;
            result.serialNumber = res.serialNumber;
            result.subject = new TUASubjectInfo();
            result.subject.Adres = res.subject.address;
            result.subject.DRFO = res.subject.DRFO;
            result.subject.EDRPOU = res.subject.EDRPOU;
            result.subject.Email = res.subject.email;
            result.subject.GivenName = res.subject.givenName;
            result.subject.Name = res.subject.commonName;
            result.subject.Obl = res.subject.province;
            result.subject.OrganizationalUnitName = res.subject.organizationalUnitName;
            result.subject.OrganizationName = res.subject.organizationName;
            result.subject.PostalCode = res.subject.postalCode;
            result.subject.Qualifier = res.subject.qualifier;
            result.subject.Rayon = res.subject.locality;
            result.subject.SerialNumber = res.subject.serialNumber;
            result.subject.Surname = res.subject.surname;
            result.subject.Tel = res.subject.tel;
            result.subject.Title = res.subject.title;
            result.subjectKeyIdentifier = res.subjectKeyIdentifier;

            return result;
        }

        /// <summary>
        /// Builds two certificate requests for one person, a signing one (FS) and a key-agreement
        /// one (FC), both protected by spass. It writes their key containers unless the user is in
        /// demo mode, and returns the requests with their subject key identifiers. files lists the
        /// FS ZS2, FS PCK, FC ZS2 and FC PCK paths in that order, but only the ZS2 files are
        /// written here. It returns true whenever it returns at all.
        /// </summary>
        public static bool CreateSecretKey(string lname, string fname, string mname, string drfo,
            string region, string city, string index, string address, string phone, string mail, string bpass, string spass,
            out List<string> files, out byte[] requests, out byte[] requestc, out string fsIdentifier, out string fcIdentifier)
        {
            bool ok = true;
            int exponent = 9;
            // An int derived from hashing the current time text. It makes the file names and
            // subject serial numbers of this call differ from earlier calls.
            int hashCode = new Gost34311Hasher().EvalHash(Encoding.UTF8.GetBytes(DateTime.Now.ToString())).GetHashCode();

            // For example, with drfo "1234567890" and hashCode 42 this gives CertFolder +
            // "/1234567890FS_42.ZS2".
            string fs_zs2 = Config.PlatformInfo.CertFolder + "/" + drfo + "FS_" + hashCode + ".ZS2";
            string fc_zs2 = Config.PlatformInfo.CertFolder + "/" + drfo + "FC_" + hashCode + ".ZS2";
            string fs_pk = Config.PlatformInfo.CertFolder + "/" + drfo + "FS_" + hashCode + ".PCK";
            string fc_pk = Config.PlatformInfo.CertFolder + "/" + drfo + "FC_" + hashCode + ".PCK";

            files = new List<string>();
            files.Add(fs_zs2);
            files.Add(fs_pk);
            files.Add(fc_zs2);
            files.Add(fc_pk);

            UARequestInfo fsInfo = new UARequestInfo
            {
                exponent = 6,
                amount = 1,
                currencyCode = "UAH"
            };
            fsInfo.setQualified(true);
            // The FS request asks for digital-signature and non-repudiation usage, while the FC
            // request below asks for key agreement.
            fsInfo.keyUsage = (int)(UAKeyUsage.UA_KU_DIGITAL_SIGNATURE | UAKeyUsage.UA_KU_NONREPUDIATION);
            fsInfo.extKeyUsage = (int)UAKeyPurpose.UA_KP_DOCUMENT_SIGNING;
            fsInfo.setLimitValue(true);
            fsInfo.subject.title = "";
            fsInfo.subject.commonName = lname + " " + fname + (!String.IsNullOrEmpty(mname) ? " " + mname : "");
            fsInfo.subject.givenName = fname + " " + mname;
            fsInfo.subject.province = region;
            fsInfo.subject.locality = city;
            fsInfo.subject.postalCode = index;
            fsInfo.subject.surname = lname;
            fsInfo.subject.DRFO = drfo;
            fsInfo.subject.address = address;
            // FS uses hashCode + 1 and FC uses hashCode. With drfo "1234567890" and hashCode 42,
            // the serials are "1234567890_43" and "1234567890_42".
            fsInfo.subject.serialNumber = drfo + "_" + (hashCode + 1);

            ContRequestBlock fsBlock = CSP.CreateSimpleCertRequest(fsInfo, exponent, Encoding.UTF8.GetBytes(spass));

            UARequestInfo fcInfo = new UARequestInfo
            {
                exponent = 6,
                amount = 1,
                currencyCode = "UAH"
            };
            fcInfo.setQualified(true);
            fcInfo.keyUsage = (int)UAKeyUsage.UA_KU_KEY_AGREEMENT;
            fcInfo.extKeyUsage = (int)UAKeyPurpose.UA_KP_DOCUMENT_SIGNING;
            fcInfo.setLimitValue(true);
            fcInfo.subject.title = "";
            fcInfo.subject.commonName = lname + " " + fname + (!String.IsNullOrEmpty(mname) ? " " + mname : "");
            fcInfo.subject.givenName = fname + " " + mname;
            fcInfo.subject.province = region;
            fcInfo.subject.locality = city;
            fcInfo.subject.postalCode = index;
            fcInfo.subject.surname = lname;
            fcInfo.subject.DRFO = drfo;
            fcInfo.subject.address = address;
            fcInfo.subject.serialNumber = drfo + "_" + hashCode;
            ContRequestBlock fcBlock = CSP.CreateSimpleCertRequest(fcInfo, exponent, Encoding.UTF8.GetBytes(spass));

            // Containers are written to disk only outside demo mode. The requests and identifiers
            // are returned in both cases.
            if (CurentUser.authType != AuthType.Demo)
                Config.PlatformInfo.FileWriteAllBytes(fs_zs2, GetSkBuffer(fsBlock));
            if (CurentUser.authType != AuthType.Demo)
                Config.PlatformInfo.FileWriteAllBytes(fc_zs2, GetSkBuffer(fcBlock));

            UARequestInfo fsRequest = CSP.GetUARequestInfo(fsBlock.request);
            UARequestInfo fcRequest = CSP.GetUARequestInfo(fcBlock.request);

            fsIdentifier = fsRequest.subjectKeyIdentifier;
            fcIdentifier = fcRequest.subjectKeyIdentifier;
            requests = fsBlock.request;
            requestc = fcBlock.request;

            return ok;
        }

        /// <summary>
        /// Serialises a new key container. The layout is the QLB signature, the length-prefixed
        /// container bytes, the subject key identifier, and then a semicolon-separated subject-name
        /// string.
        /// </summary>
        private static byte[] GetSkBuffer(ContRequestBlock block)
        {
            // Initial capacity is the signature, the container and 1024 spare bytes. MemoryStream
            // grows beyond this if the identifier and name need more.
            int capacity = Envelope.QLB_PRIVATE_KEY.Length + block.cont.Length + 1024;
            MemoryStream byteStream = new MemoryStream(capacity);

            UARequestInfo info = CSP.GetUARequestInfo(block.request);

            EnvelopeOutputStream output = new EnvelopeOutputStream(byteStream);
            output.Write(Envelope.QLB_PRIVATE_KEY);
            output.WriteBufIntSize(block.cont);
            output.WriteStrIntSize(info.subjectKeyIdentifier);
            
            // If a CryptoLibException is thrown while the name is built, the name is left out and
            // the buffer ends after the identifier.
            try
            {
                string subjectName = new StringBuilder(1024)
                    .Append("CN=" + Util.GetStr(info.subject.surname) + " " + Util.GetStr(info.subject.givenName) + ";")
                    .Append("T=" + Util.GetStr(info.subject.title) + ";")
                    .Append("C=UA;")
                    .Append("O=" + Util.GetStr(info.subject.organizationName) + ";")
                    .Append("OU=" + Util.GetStr(info.subject.EDRPOU) + ";")
                    .Append("Qualifier=" + Util.GetStr(info.subject.qualifier) + ";")
                    .Append("SN=" + Util.GetStr(info.subject.surname) + ";")
                    .Append("GN=" + Util.GetStr(info.subject.givenName) + ";")
                    .Append("Postal code=" + Util.GetStr(info.subject.postalCode) + ";")
                    .Append("L=" + Util.GetStr(info.subject.locality) + ";")
                    .Append("P=" + Util.GetStr(info.subject.province) + ";")
                    .Append("Postal address=" + Util.GetStr(info.subject.address) + ";")
                    .Append("Serial number=" + Util.GetStr(info.subject.serialNumber) + ";")
                    .ToString();
                output.WriteStrIntSize(subjectName);
            }
            catch (CryptoLibException) { }

            byte[] ret = byteStream.ToArray();
            byteStream.Dispose();
            output.Dispose();

            return ret;
        }

        /// <summary>
        /// Returns the first loaded item that accepts the password and can sign, or null. The
        /// password is checked on each item before its signing capability.
        /// </summary>
        public static KeyItem GetSignKey(string pass)
        {
            KeyItem matchkey = null;
            byte[] bpass = Encoding.UTF8.GetBytes(pass);
            foreach (KeyItem key in UserCerts)
            {
                if (key.Check(bpass) == KeyItem.CheckResult.SUCCESS && key.CanSign)
                {
                    matchkey = key;
                    break;
                }
            }

            return matchkey;
        }
        /// <summary>
        /// Same search as GetSignKey, but for the first item that accepts the password and can
        /// encrypt.
        /// </summary>
        public static KeyItem GetCryptKey(string pass)
        {
            KeyItem matchkey = null;
            byte[] bpass = Encoding.UTF8.GetBytes(pass);
            foreach (KeyItem key in UserCerts)
            {
                if (key.Check(bpass) == KeyItem.CheckResult.SUCCESS && key.CanCrypt)
                {
                    matchkey = key;
                    break;
                }
            }

            return matchkey;
        }
    }
}
