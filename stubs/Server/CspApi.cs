// Stands in for the back-end's signature commands: the data to sign, storing a CMS signature after
// checking it (BouncyCastle), removing a signer, and verifying the stored signatures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;
using static Server.Call;

namespace Server
{
    static class CspApi
    {
        public static void Map(Dictionary<string, Func<Call, object>> r)
        {
            r["/api/csp/GetDocument"] = GetDocument;
            r["/api/csp/SignDocument"] = Sign;
            r["/api/csp/RemoveSignature"] = Remove;
            r["/api/csp/VerifyDocument"] = Verify;
        }

        /// <summary>
        /// The signed thing: the attachment attachmentRcd, else the blank blankRcd, else the blank of
        /// the document's first link. raw = the unsigned bytes.
        /// </summary>
        class Target { public JObject Doc; public string Key; public byte[] Raw; public bool IsBlank; }

        static object Find(Call c, out Target t)
        {
            t = null;
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var doc = c.S.Doc(c, c.Long("documentRcd"));
            if (doc == null) return Fail(404, "Документ не знайдено");
            long att = c.Long("attachmentRcd"), blank = c.Long("blankRcd");
            if (att != 0)
            {
                var a = ((JArray)doc["AttachmentLinks"]).FirstOrDefault(x => (long)x["Id"] == att);
                if (a == null) return Fail(404, "Вкладення не знайдено");
                t = new Target { Doc = doc, Key = "a:" + att, Raw = Convert.FromBase64String((string)a["Content"]) };
                return null;
            }
            if (blank == 0) blank = (long?)doc["DocumentLinks"]?.FirstOrDefault()?["Rcd"] ?? 0;
            var b = c.S.Items("blanks").FirstOrDefault(x => (long)x["Rcd"] == blank && (long)x["IdParent"] == (long)doc["Rcd"]);
            if (b == null) return Fail(404, "Бланк не знайдено");
            t = new Target { Doc = doc, Key = "b:" + blank, Raw = Convert.FromBase64String((string)c.S.Seed["pdfTemplate"]), IsBlank = true };
            return null;
        }

        static object GetDocument(Call c)
        {
            var fail = Find(c, out var t);
            if (fail != null) return fail;
            return Ok(new { Result = Convert.ToBase64String(c.S.Envelopes.TryGetValue(t.Key, out var env) ? env : t.Raw) });
        }

        static byte[] Content(CmsSignedData cms)
        {
            if (cms.SignedContent == null) return null;
            var ms = new MemoryStream();
            cms.SignedContent.Write(ms);
            return ms.ToArray();
        }

        static X509Certificate CertOf(CmsSignedData cms, SignerInformation si) => cms.GetCertificates().EnumerateMatches(si.SignerID).FirstOrDefault();

        static bool Check(CmsSignedData cms, SignerInformation si)
        {
            try { var cert = CertOf(cms, si); return cert != null && si.Verify(cert); }
            catch (Exception) { return false; }
        }

        /// <summary>Upper-case hex of the signer certificate's SubjectKeyIdentifier (SHA-1 of the key bits when absent).</summary>
        static string KeyId(CmsSignedData cms, SignerInformation si)
        {
            var cert = CertOf(cms, si);
            byte[] id = cert == null ? si.SignerID.SubjectKeyIdentifier
                : SubjectKeyIdentifier.FromExtensions(cert.CertificateStructure.TbsCertificate.Extensions)?.GetKeyIdentifier()
                  ?? SHA1.HashData(cert.CertificateStructure.SubjectPublicKeyInfo.PublicKey.GetBytes());
            return id == null ? "" : Convert.ToHexString(id);
        }

        static string Norm(string id) => new string((id ?? "").Where(Uri.IsHexDigit).ToArray()).ToUpperInvariant();

        /// <summary>The worker's step a blank signature marks: an approved one, else the current one.</summary>
        static JObject SignStep(Target t, Call c, int stt) =>
            Store.Route(t.Doc).Where(s => (long)s["Kpu_Rcd"] == c.Worker && Store.Stt(s) == stt).OrderBy(s => (long)s["RouteNum"]).FirstOrDefault()
            ?? (stt == 1 ? Store.CurrentStep(t.Doc, c.Worker) : null);

        static object Sign(Call c)
        {
            var fail = Find(c, out var t);
            if (fail != null) return fail;
            CmsSignedData cms;
            byte[] bytes;
            try { bytes = Convert.FromBase64String(c.Str("digest") ?? ""); cms = new CmsSignedData(bytes); cms.GetSignerInfos(); }
            catch (Exception) { return Fail(400, "Невірний підпис"); }
            var content = Content(cms);
            if (content == null || !content.SequenceEqual(t.Raw)) return Fail(409, "Підписано інший вміст");
            var signers = cms.GetSignerInfos().GetSigners();
            if (signers.Count == 0 || !signers.All(si => Check(cms, si))) return Fail(400, "Невірний підпис");
            c.S.Envelopes[t.Key] = bytes;
            if (t.IsBlank)
            {
                var step = SignStep(t, c, 1);
                if (step != null) c.S.SetStep(t.Doc, step, 2, c);
            }
            return Ok(new { Rcd = c.S.NextId(), DocumentRcd = t.Doc["Rcd"], UserCode = c.UserRcd, Date = DateTime.Now, TypeOpr = 1, Res = 1 });
        }

        static object Remove(Call c)
        {
            var fail = Find(c, out var t);
            if (fail != null) return fail;
            if (!c.S.Envelopes.TryGetValue(t.Key, out var env)) return Fail(404, "Підпис не знайдено");
            var cms = new CmsSignedData(env);
            var all = cms.GetSignerInfos().GetSigners();
            string who = Norm(c.Str("subjectIdentifier"));
            var keep = all.Where(si => Norm(KeyId(cms, si)) != who).ToList();
            if (keep.Count == all.Count) return Fail(404, "Підпис не знайдено");
            if (keep.Count == 0) c.S.Envelopes.Remove(t.Key);
            else c.S.Envelopes[t.Key] = CmsSignedData.ReplaceSigners(cms, new SignerInformationStore(keep)).GetEncoded();
            if (t.IsBlank)
            {
                var step = SignStep(t, c, 2);
                if (step != null) c.S.SetStep(t.Doc, step, 1, c);
            }
            return Ok(new { Rcd = c.S.NextId(), DocumentRcd = t.Doc["Rcd"], UserCode = c.UserRcd, Date = DateTime.Now, TypeOpr = 2, Res = 1 });
        }

        static string Dn(X509Certificate cert, DerObjectIdentifier oid) => cert?.SubjectDN.GetValueList(oid).FirstOrDefault() ?? "";

        static object Verify(Call c)
        {
            var fail = Find(c, out var t);
            if (fail != null) return fail;
            int modify = (int)t.Doc["UserCodeChanged"];
            if (!c.S.Envelopes.TryGetValue(t.Key, out var env))
                return Ok(new { Message = "Документ не підписано", IsDocumentValid = false, Difference = "", UserModify = modify, Signatutes = new object[0] });
            var cms = new CmsSignedData(env);
            bool same = Content(cms)?.SequenceEqual(t.Raw) == true, allOk = true;
            var list = new List<object>();
            foreach (var si in cms.GetSignerInfos().GetSigners())
            {
                var cert = CertOf(cms, si);
                bool ok = Check(cms, si);
                allOk &= ok;
                var time = si.SignedAttributes?[CmsAttributes.SigningTime];
                list.Add(new
                {
                    SubjectIdentifier = KeyId(cms, si),
                    Fio = Dn(cert, X509Name.CN),
                    Message = ok ? "Підпис вірний" : "Підпис невірний",
                    TsTimeStamp = time == null ? "" : Org.BouncyCastle.Asn1.Cms.Time.GetInstance(time.AttrValues[0]).ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    Base64 = cert == null ? "" : Convert.ToBase64String(cert.GetEncoded()),
                    Drfo = Dn(cert, X509Name.SerialNumber),
                    Edrpou = Dn(cert, new DerObjectIdentifier("2.5.4.97")),
                    Org_name = Dn(cert, X509Name.O),
                    ValidFrom = cert?.NotBefore.ToString("yyyy-MM-dd HH:mm:ss") ?? "",
                    ValidUntil = cert?.NotAfter.ToString("yyyy-MM-dd HH:mm:ss") ?? "",
                });
            }
            return Ok(new
            {
                Message = allOk && same ? "Документ підписано" : "Підпис документа невірний",
                IsDocumentValid = allOk && same,
                Difference = same ? "" : "Підписаний вміст відрізняється від документа",
                UserModify = modify,
                Signatutes = list,
            });
        }
    }
}
