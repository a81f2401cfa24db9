/*
 * Holds a private-key container's raw bytes and, once a password is accepted, the keys and
 * identifiers it unlocks. The constructor records the bytes, the file name and a container type
 * from Provider, and CheckPassword branches on that type. BZ/QLB blobs are parsed through
 * EnvelopeInputStream, ASN containers go through the CSPLibNET Pfx calls, and a converter is tried
 * when those calls throw. A password counts as right when ChangeKeystoragePassword, given it as
 * both old and new password, returns non-null. Each accepted key is added to Keys together with
 * its identifier in SubjectKeyIdentifiers, and Pass and PublicKeyId keep the last accepted values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CryptoIO
{
    public class SecretKey
    {
        /// <summary>
        /// Raw container bytes from the constructor; after a successful BZ/QLB check this field
        /// holds the inner key read from the container instead.
        /// </summary>
        private byte[] key = null;
        private byte[] cert = null;
        private string keyName = null;
        private pkContainerType type;
        private string publicKeyId;
        private string password;
        /// <summary>
        /// CheckPassword adds to keys and publicKeyIds in pairs, so index i of one belongs with
        /// index i of the other; the properties create both lists lazily.
        /// </summary>
        private List<byte[]> keys;
        private List<string> publicKeyIds;
        private List<KeyItem> certs;


        public byte[] Key
        {
            get { return key; }
        }

        public byte[] Cert
        {
            get { return cert; }
        }

        public List<KeyItem> Certificates {
            get
            {
                if (certs == null)
                {
                    certs = new List<KeyItem>();
                }
                return certs;
            }
        }

        public string FileName
        {
            get { return keyName; }
        }

        public pkContainerType ContainerType { get { return type; } }

        public List<byte[]> Keys
        {
            get
            {
                if (keys == null)
                {
                    keys = new List<byte[]>();
                }
                return keys;
            }
        }

        public List<string> SubjectKeyIdentifiers
        {
            get
            {
                if (publicKeyIds == null)
                {
                    publicKeyIds = new List<string>();
                }
                return publicKeyIds;
            }
        }


        public string PublicKeyId
        {
            get { return publicKeyId; }
        }
       
        public string Pass
        {
            get { return password; }
        }

        /// <summary>
        /// True only when there is at least one certificate and as many certificates as keys; with
        /// no keys and no certificates it is false.
        /// </summary>
        public bool HasCertificates
        {
            get => Keys.Count == Certificates.Count && Certificates.Count != 0; 
        }

        public SecretKey()
        {
        }
        
        /// <summary>
        /// CheckPassword depends on the type derived here; the parameterless constructor leaves key
        /// null, so CheckPassword then returns ERROR_DATA.
        /// </summary>
        public SecretKey(byte[] cont, string FileName)
        {
            key = cont;
            keyName = FileName;
            type = Provider.GetContainerType(cont);
        }

        public void SetCertificate(byte[] crt)
        {
            cert = crt;
        }


        public KeyItem.CheckResult CheckPassword(string pass)
        {
            KeyItem.CheckResult res = KeyItem.CheckResult.WRONG_PASS;

            // Encoded before the null-key check, so a null pass throws ArgumentNullException
            // instead of returning a result.
            byte[] curPassWArray = Encoding.UTF8.GetBytes(pass);

            if (key == null)
                return KeyItem.CheckResult.ERROR_DATA;

            if ((type == pkContainerType.pkBZ) || (type == pkContainerType.pkQLB))
            {

                byte[] keyInPKCS8 = null;                              
                byte[] pkcs8key = null;
                byte[] buff = null;

                try
                {

                    // The matched header is skipped before the length-prefixed
                    // fields are read.
                    int headerLength = 0;

                    // QLB is tested before BZ; a blob with neither header is ERROR_DATA before any
                    // parsing.
                    if (Envelope.CheckSignature(Envelope.QLB_PRIVATE_KEY, key))
                        headerLength = Envelope.QLB_PRIVATE_KEY.Length;
                    else if (Envelope.CheckSignature(Envelope.BZ_PRIVATE_KEY, key))
                        headerLength = Envelope.BZ_PRIVATE_KEY.Length;
                    else
                        return KeyItem.CheckResult.ERROR_DATA;

                    {
                        using (MemoryStream memStream = new MemoryStream(key))
                        using (EnvelopeInputStream stream = new EnvelopeInputStream(memStream))
                        {

                            stream.SkipBytes(headerLength);
                            // Two int-size-prefixed fields follow the header: the key itself, then
                            // the UTF-8 text of its public key id.
                            pkcs8key = stream.ReadBufIntSize();
                            buff = stream.ReadBufIntSize();
                            publicKeyId = Encoding.UTF8.GetString(buff, 0, buff.Length);
                            // The re-encrypted result is only tested for null: null means the
                            // password did not open the key.
                            keyInPKCS8 = CSPLibNET.CSP.ChangeKeystoragePassword(pkcs8key, curPassWArray, curPassWArray);
                        }
                    }

                }
                catch (Exception e)
                {
                    // Any parse or library failure, such as a truncated blob, ends as ERROR_OVER;
                    // publicKeyId keeps its new value if the id was read before the throw.
                    return KeyItem.CheckResult.ERROR_OVER;
                }
  
                if (keyInPKCS8 == null)
                    return KeyItem.CheckResult.WRONG_PASS;

                password = pass;
                res = KeyItem.CheckResult.SUCCESS;
                // From here on key holds the inner key, not the headered container bytes.
                key = pkcs8key;
                Keys.Add(pkcs8key);

                SubjectKeyIdentifiers.Add(publicKeyId);

            }
            else if (type == pkContainerType.pkASN)
            {

                try
                {
                    int count = 0;
                    
                    // Zero entries under this password is ERROR_DATA; an exception here goes to
                    // the converter in the catch below.
                    count = CSPLibNET.CSP.PfxGetFileCount(key, curPassWArray, 2);

                    if (count != 0)
                    {
                       
                        res = KeyItem.CheckResult.SUCCESS;

                        // Once an entry fails, res stays WRONG_PASS and each later entry takes the
                        // else branch, while keys added for earlier entries stay in the lists.
                        // Example: with entries 0 and 1 where only 1 fails, one key is kept and
                        // WRONG_PASS is returned.
                        for (int i=0; i<count; i++)
                        {
                            
                            byte[] privkey = null;
                            privkey = CSPLibNET.CSP.PfxGetFile(key, curPassWArray, 2, i);

                            if (res == KeyItem.CheckResult.SUCCESS && privkey != null)
                            {
                                byte[] keyInPKCS8 = null;

                                try
                                {
                                    keyInPKCS8 = CSPLibNET.CSP.ChangeKeystoragePassword(privkey, curPassWArray, curPassWArray);

                                }
                                catch(Exception eer)
                                {
                                    // Returns at once, skipping the converter and keeping keys
                                    // already added for earlier entries.
                                    return KeyItem.CheckResult.WRONG_PASS;
                                }

                                if (keyInPKCS8 == null)
                                    res = KeyItem.CheckResult.WRONG_PASS;
                                else
                                {
                                    res = KeyItem.CheckResult.SUCCESS;
                                    password = pass;

                                    // Keys grows only together with SubjectKeyIdentifiers below, so
                                    // returning ERROR_DATA here leaves the lists paired.
                                    try
                                    {
                                        // The hex form of the id bytes becomes this entry's
                                        // identifier and the new PublicKeyId.
                                        byte[] keyid = CSPLibNET.CSP.PfxGetId(key, curPassWArray, 2, i);
                                        publicKeyId = CSPLibNET.Codec.toHexString(keyid);
                                    }
                                    catch (CSPLibNET.CryptoLibException cle)
                                    {
                                        Core.Logger.Write(Core.LogLevel.ERROR, cle.Message);
                                        return KeyItem.CheckResult.ERROR_DATA;
                                    }

                                    Keys.Add(privkey);
                                    SubjectKeyIdentifiers.Add(publicKeyId);
                                }

                            }
                            else
                            {
                                res = KeyItem.CheckResult.WRONG_PASS;
                            }
                        }

                    }
                    else
                    {
                        return KeyItem.CheckResult.ERROR_DATA;
                    }
                }
                catch (Exception pfxEx)
                {
                    // Reached on any exception the Pfx calls did not catch themselves, possibly
                    // after some entries were already added; privs[0] is taken as the key and
                    // privs[1] as its id bytes.
                    try
                    {
                        //can be IIT
                        var privs = CSPLibNET.CSP.ConvertIITContainerToQL(key, curPassWArray);
                        var keyInPKCS8 = CSPLibNET.CSP.ChangeKeystoragePassword(privs[0], curPassWArray, curPassWArray);
                        var id = CSPLibNET.Codec.toHexString(privs[1]);

                        if (keyInPKCS8 == null)
                            res = KeyItem.CheckResult.WRONG_PASS;
                        else
                        {
                            res = KeyItem.CheckResult.SUCCESS;
                            password = pass;
                            Keys.Add(privs[0]);

                            SubjectKeyIdentifiers.Add(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the conversion also fails the result is WRONG_PASS, and both
                        // exceptions are logged.
                        res = KeyItem.CheckResult.WRONG_PASS;
                        Core.Logger.LogException("PfxGetFileCount", ex);
                    }
                    Core.Logger.LogException("PfxGetFileCount", pfxEx);
                }

            }
            else
                return KeyItem.CheckResult.ERROR_DATA;

            return res;
        }
    }
}
