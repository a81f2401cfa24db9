/*
 * xUnit tests of the client core: settings saved to Config.xml and loaded again, texts that change
 * with the language, log filtering by level, key password checks and change, CMS signing and
 * re-signing, envelope blocks that are encoded and decoded, the symmetric session cipher with its
 * MAC check, certificate details, and the command exchange with no reachable server or no network.
 * Most tests begin with TestPlatform.Init, which supplies the app and certificate folders they
 * use. The network tests point ServerURL at a loopback port found by opening and stopping a
 * TcpListener. The no-network test switches the stubbed connectivity through
 * ESSENTIALS_NETWORK_ACCESS and restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Core;
using Core.ServerIO;
using CryptoIO;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;
using Xamarin.Essentials;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        [Fact]
        public void Settings_are_written_and_read_back()
        {
            var p = TestPlatform.Init();
            var file = Path.Combine(p.AppFolder, "Config.xml");
            // Config.xml appears without the test writing it, so the test polls until it exists
            // before changing any values.
            TestPlatform.Until(() => File.Exists(file));

            var date = new DateTime(2024, 5, 6, 7, 8, 9);
            Config.Values["FirmName"] = "Firm A";
            Config.Values["PersonalProfileId"] = 42;
            Config.Values["ShowSetupOnStart"] = false;
            Config.Values["LastUpdateDate"] = date;
            Config.Save();
            // The read is retried while it throws IOException, because the file may still be open
            // for writing. The save counts as done once the new firm name shows up in the file.
            TestPlatform.Until(() => { try { return File.ReadAllText(file).Contains("Firm A"); } catch (IOException) { return false; } });

            // The in-memory values are overwritten before Config.init, so the assertions can pass
            // only if init reads the saved values back from the file, keeping each one's type (int
            // 42, bool false, DateTime).
            Config.Values["FirmName"] = "other";
            Config.Values["PersonalProfileId"] = 1;
            Config.Values["ShowSetupOnStart"] = true;
            Config.Values["LastUpdateDate"] = DateTime.MinValue;
            Config.init(p, () => { });

            Assert.Equal("Firm A", Config.Values["FirmName"]);
            Assert.Equal(42, Config.Values["PersonalProfileId"]);
            Assert.Equal(false, Config.Values["ShowSetupOnStart"]);
            Assert.Equal(date, Config.Values["LastUpdateDate"]);
            // The test expects a key that was never set to read back as null after the reload.
            Assert.Null(Config.Values["MyPhone"]);
        }

        [Fact]
        public void Texts_follow_the_language()
        {
            // Language 1 picks the first text of a Lang.Text pair and language 2 the second. The
            // error and push texts follow the same switch.
            Lang.Change(1);
            Assert.Equal("так", Lang.Text("так", "да"));
            Assert.Equal("Помилка!", Errors.Error);
            Assert.Equal("Додано новий наказ", PushLang.NewOrder);
            Lang.Change(2);
            Assert.Equal("да", Lang.Text("так", "да"));
            Assert.Equal("Добавлен новый приказ", PushLang.NewOrder);
            Assert.Equal("Ошибка!", Errors.Error);
            // Language 1 is set back so that tests run afterwards see the same texts as before
            // this one.
            Lang.Change(1);
        }

        [Fact]
        public void Logger_writes_up_to_the_configured_level()
        {
            var p = TestPlatform.Init();
            Logger.Write(LogLevel.ERROR, "written line");
            // The test expects ERROR to be within the configured level and TRACE to be outside it.
            Logger.Write(LogLevel.TRACE, "dropped line");
            // Single() also makes the test fail unless the Log folder holds exactly one file.
            var log = File.ReadAllText(Directory.GetFiles(Path.Combine(p.AppFolder, "Log")).Single());
            Assert.Contains("written line", log);
            Assert.DoesNotContain("dropped line", log);
        }

        /// <summary>
        /// Writes a signer key and certificate protected by pass into the certificate folder, then
        /// sets Crypto up again. With matching false, a second key set is first written under the
        /// app folder, and its Pair is passed to the signer's Write.
        /// Key_of_another_certificate_is_refused expects the password check to fail with that
        /// setup.
        /// </summary>
        static TestKeys InitKeys(string pass, bool matching = true)
        {
            var p = TestPlatform.Init();
            var other = matching ? null : new TestKeys();
            if (!matching)
                other = TestKeys.Write(Path.Combine(p.AppFolder, "other"), "other", pass);
            var keys = TestKeys.Write(p.CertFolder, "signer", pass, other?.Pair);
            Crypto.init(() => { }, true);
            return keys;
        }

        [Fact]
        public void Key_password_is_checked()
        {
            InitKeys("secret1");
            // A wrong password must leave Crypto.Cert null. Only the right one fills it.
            Assert.Equal(KeyItem.CheckResult.WRONG_PASS, Crypto.KeyChek("wrong"));
            Assert.Null(Crypto.Cert);
            Assert.Equal(KeyItem.CheckResult.SUCCESS, Crypto.KeyChek("secret1"));
            Assert.NotNull(Crypto.Cert);
        }

        [Fact]
        public void Key_of_another_certificate_is_refused()
        {
            InitKeys("secret1", matching: false);
            Assert.NotEqual(KeyItem.CheckResult.SUCCESS, Crypto.KeyChek("secret1"));
            Assert.Null(Crypto.Cert);
        }

        [Fact]
        public void Signing_gives_cms_that_verifies_and_resigning_keeps_one_signature()
        {
            var keys = InitKeys("secret1");
            Assert.Equal(KeyItem.CheckResult.SUCCESS, Crypto.KeyChek("secret1"));
            var data = Encoding.UTF8.GetBytes("document body");

            // SignWorkflow takes and returns Base64. Signing the CMS a second time must still give
            // one verifying signer, and GetWithOutSignData must return the first plain bytes.
            var signed = Convert.FromBase64String(Crypto.SignWorkflow(Convert.ToBase64String(data)));
            AssertSigners(signed, keys.Certificate, 1);
            var again = Convert.FromBase64String(Crypto.SignWorkflow(Convert.ToBase64String(signed)));
            AssertSigners(again, keys.Certificate, 1);
            Assert.Equal(data, Crypto.GetWithOutSignData(again));
        }

        [Fact]
        public void Envelope_blocks_read_back_what_they_encode()
        {
            byte[] a = { 1, 2, 3 }, b = { 4, 5 };
            var tb = new TransportableBlock(a, b);
            // The header must still read back as {1, 2, 3} after a[0] becomes 9, so the block may
            // not keep the caller's array.
            a[0] = 9;
            tb = new TransportableBlock(tb.Encode());
            Assert.Equal(new byte[] { 1, 2, 3 }, tb.header);
            Assert.Equal(b, tb.data);
            // The second argument comes back as ts and the third as hash. a is passed both first
            // and fourth and comes back as data, which by now starts with 9.
            var sb = new StampBlock(new StampBlock(a, b, new byte[] { 6 }, a).Encode());
            Assert.Equal(new byte[] { 6 }, sb.hash);
            Assert.Equal(b, sb.ts);
            Assert.Equal(a, sb.data);
        }

        /// <summary>
        /// Parses the CMS with BouncyCastle, checks the number of signers and requires every
        /// signature to verify against cert.
        /// </summary>
        static void AssertSigners(byte[] cms, X509Certificate cert, int count)
        {
            var signers = new CmsSignedData(cms).GetSignerInfos().GetSigners().ToList();
            Assert.Equal(count, signers.Count);
            Assert.All(signers, s => Assert.True(s.Verify(cert)));
        }

        [Fact]
        public void Key_password_change()
        {
            InitKeys("old-pass");
            Assert.Equal(KeyItem.CheckResult.SUCCESS, Crypto.KeyChek("old-pass"));
            Assert.True(Crypto.ChangePass("old-pass", "new-pass"));
            // Crypto is set up again before the checks. After that, the new password must succeed
            // and the old one must give WRONG_PASS.
            Crypto.init(() => { }, true);
            Assert.Equal(KeyItem.CheckResult.SUCCESS, Crypto.KeyChek("new-pass"));
            Assert.Equal(KeyItem.CheckResult.WRONG_PASS, Crypto.KeyChek("old-pass"));
        }

        [Fact]
        public void Symmetric_round_trip_and_mac_check()
        {
            TestPlatform.Init();
            // The key is the Base64 of 32 ASCII bytes.
            var key = Convert.ToBase64String(Encoding.UTF8.GetBytes("0123456789abcdef0123456789abcdef"));
            var enc = Crypto.SymmetricEncrypt("{\"a\":\"текст\"}", key);
            Assert.Equal("{\"a\":\"текст\"}", Crypto.SymmetricDecrypt(enc, key));
            var bytes = Convert.FromBase64String(enc);
            // Flipping one bit inside the encrypted bytes must make decryption fail, which
            // SymmetricDecrypt reports as an empty string.
            bytes[10] ^= 1;
            Assert.Equal("", Crypto.SymmetricDecrypt(Convert.ToBase64String(bytes), key));
        }

        [Fact]
        public void Certificate_information_is_read()
        {
            var keys = InitKeys("secret1");
            var info = Crypto.GetCertInfo(keys.Certificate.GetEncoded());
            Assert.Equal("Test Signer signer", info.subject.Name);
            // Both serials are compared as upper-case hex with leading zeros trimmed, so padding
            // differences do not matter.
            Assert.Equal(keys.Certificate.SerialNumber.ToString(16).ToUpperInvariant().TrimStart('0'), info.serialNumber.TrimStart('0'));
            // Compares the validity bounds as strings with ordinal order.
            Assert.True(string.CompareOrdinal(info.dtBeg, info.dtEnd) < 0);
        }

        [Fact]
        public void Commands_that_wait_for_the_ones_before_them_all_complete()
        {
            TestPlatform.Init();
            // Port 0 lets the system choose a free loopback port. Stopping the listener straight
            // away leaves nothing there, so both commands fail to connect.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Preferences.Set("ServerURL", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();
            int left = 2;
            TestPlatform.Wait<bool>(done =>
            {
                for (int i = 0; i < 2; i++)
                    ServerExchange.DoCmd(ServerCmd.GetSystemVersion, r => { if (System.Threading.Interlocked.Decrement(ref left) == 0) done(true); }, true);
            });
        }

        [Fact]
        public void No_network_reports_the_error_and_sends_nothing()
        {
            TestPlatform.Init();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // This listener stays open, so any connection attempt would show up as pending.
            Preferences.Set("ServerURL", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Environment.SetEnvironmentVariable("ESSENTIALS_NETWORK_ACCESS", "None");
            try
            {
                var res = TestPlatform.Wait<ServerResponce>(done => ServerExchange.DoCmd(ServerCmd.GetSystemVersion, r => done(r), new Dictionary<string, object>()));
                Assert.True(res.isError);
                Assert.Equal(Errors.NoConnectionToINTERNET, res.errorMsg);
                // The pause gives a request time to arrive before the check that none did.
                System.Threading.Thread.Sleep(300);
                Assert.False(listener.Pending());
            }
            finally
            {
                // Clearing the variable brings the stubbed connectivity back to Internet for other
                // tests.
                Environment.SetEnvironmentVariable("ESSENTIALS_NETWORK_ACCESS", null);
                listener.Stop();
            }
        }
    }
}
