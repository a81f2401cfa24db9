/*
 * Generates a fresh P-256 key pair and a self-signed certificate for it. It then writes the
 * certificate and a password-sealed private key file into a folder for signing tests. The
 * certificate's subject and issuer are the same name, built from the given name. Its subject key
 * identifier is written again, in hex, at the end of the key file. Passing keyOf seals that pair's
 * private key instead, while the certificate, the written identifier and the returned Pair still
 * belong to the new key.
 */
using System;
using System.IO;
using CryptoIO;
using CSPLibNET;
using Org.BouncyCastle.Asn1.Nist;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;

namespace Tests
{
    /// <summary>
    /// A test EC key and certificate written into the key folder as name.cer and name.zs2 in the
    /// project's QL layout: "QL", the password-sealed PKCS#8 key, the subject key id in hex.
    /// </summary>
    public class TestKeys
    {
        public X509Certificate Certificate;
        public AsymmetricCipherKeyPair Pair;

        public static TestKeys Write(string folder, string name, string pass, AsymmetricCipherKeyPair keyOf = null)
        {
            var random = new SecureRandom();
            var gen = new ECKeyPairGenerator();
            gen.Init(new ECKeyGenerationParameters(SecObjectIdentifiers.SecP256r1, random));
            var pair = gen.GenerateKeyPair();
            var certGen = new X509V3CertificateGenerator();
            var dn = new X509Name("CN=Test Signer " + name + ", O=Test, SERIALNUMBER=" + name);
            // Adding one to a random 64-bit number keeps the serial above zero.
            certGen.SetSerialNumber(new BigInteger(64, random).Add(BigInteger.One));
            certGen.SetIssuerDN(dn);
            certGen.SetSubjectDN(dn);
            // Valid from one day before now until one year after.
            certGen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certGen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certGen.SetPublicKey(pair.Public);
            // The key usage extension is critical and allows only digital signature and
            // non-repudiation.
            certGen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation));
            var ski = new SubjectKeyIdentifierStructure(pair.Public);
            certGen.AddExtension(X509Extensions.SubjectKeyIdentifier, false, ski);
            var cert = certGen.Generate(new Asn1SignatureFactory("SHA256WITHECDSA", pair.Private, random));

            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, name + ".cer"), cert.GetEncoded());
            // PBES2 with AES-256-CBC and HMAC-SHA256 at 1024 iterations, keyed by pass.
            var sealedKey = EncryptedPrivateKeyInfoFactory.CreateEncryptedPrivateKeyInfo(NistObjectIdentifiers.IdAes256Cbc,
                PkcsObjectIdentifiers.IdHmacWithSha256, pass.ToCharArray(), new byte[16], 1024, random, (keyOf ?? pair).Private).GetEncoded();
            using (var file = File.Create(Path.Combine(folder, name + ".zs2")))
            using (var output = new EnvelopeOutputStream(file))
            {
                // The tag, the sealed key and then the hex key id are written in that order.
                output.Write(Envelope.QLB_PRIVATE_KEY);
                output.WriteBufIntSize(sealedKey);
                output.WriteStrIntSize(Codec.toHexString(ski.GetKeyIdentifier()));
            }
            return new TestKeys { Certificate = cert, Pair = pair };
        }
    }
}
