/*
 * Tests the Mastodon account pieces: an add-on archive written by MastodonAddonUtility must load
 * back with the same settings and icon, and TweetLiveAccountUtility.GetClients must read archives
 * from the Addons folder beside the program. The general client must complete the
 * authorization-code sign-in against the server that StartMastodon launches, and the code dialog
 * must stay unresolved until its callback accepts a code. AddonExampleTests runs the
 * MakeMastodonAddon example as a separate process and loads back the archive it writes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon;
using Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon;
using Tordadex.AssemblyInformationUtility;
using Tordadex.StreamArchive;
using Xunit;

namespace Tordadex.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// The icon is 8 by 8 with one red pixel at (3, 3), so a test can tell a round-tripped icon
        /// from a blank one of the same size by checking that pixel.
        /// </summary>
        public static string MakeAddon(string path, string serviceName, string instanceHost)
        {
            var icon = new Bitmap(8, 8);
            icon.SetPixel(3, 3, Color.Red);
            var maker = new ArchiveMaker(path);
            MastodonAddonUtility.SaveToArchive(new TweetLiveMastodonAddonClient(serviceName, instanceHost, "client-id", "client-secret", "svc1", icon), maker);
            maker.Save();
            return path;
        }

        [Fact]
        public void MastodonAddonArchiveSavesAndLoadsBack()
        {
            var path = MakeAddon(Path.Combine(Path.GetTempPath(), "tdx-addon.arc"), "My Instance", "social.example");
            var client = MastodonAddonUtility.LoadFromArchive(new ArchiveReader(path));
            Assert.Equal(new[] { "My Instance", "social.example", "client-id", "client-secret", "svc1" },
                new[] { client.ServiceName, client.InstanceHost, client.ConsumerKey, client.ConsumerSecret, client.ServiceId });
            Assert.Equal("https://social.example", client.ServiceUrl);
            var icon = (Bitmap)client.GetServiceIcon();
            Assert.Equal(new Size(8, 8), icon.Size);
            Assert.Equal(Color.Red.ToArgb(), icon.GetPixel(3, 3).ToArgb());
        }

        [Fact]
        public void GetClientsReadsTheAddonsBesideTheProgram()
        {
            EntryDomain.Run(GetClientsScenario);
        }

        public static void GetClientsScenario()
        {
            // The folder is removed first so GetClients starts with no archives and must return an
            // empty list; it is removed again at the end so later runs start the same way.
            var addons = Path.Combine(EntryAssemblyInformation.Dir, "Addons");
            if (Directory.Exists(addons)) Directory.Delete(addons, true);
            Assert.Empty(TweetLiveAccountUtility.GetClients());
            Directory.CreateDirectory(addons);
            // This host carries its own scheme and port, and the assertion below expects
            // ServiceUrl to keep it exactly as given.
            MakeAddon(Path.Combine(addons, "local.arc"), "Local", "http://127.0.0.1:8081");
            var client = TweetLiveAccountUtility.GetClients().Single();
            Assert.Equal("Local", client.ServiceName);
            Assert.Equal("http://127.0.0.1:8081", client.ServiceUrl);
            Directory.Delete(addons, true);
        }

        public static Process StartMastodon(out int port)
        {
            // Binding to port 0 lets the system pick a free loopback port; the listener is stopped
            // at once so the server process can take that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MastodonStandIn.exe");
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " client-id client-secret alice")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // The server prints one line only after its listener has started, so waiting for that
            // line keeps the first request from arriving before it listens.
            server.StandardOutput.ReadLine();
            return server;
        }

        static string CodeFromAuthorizePage(TweetLiveMastodonGeneralClient client)
        {
            // The authorize page puts the code inside the element with id code, made only of word
            // characters, which the regex captures; no match gives an empty string.
            var page = new WebClient().DownloadString(client.GetAuthorizeUrl());
            return Regex.Match(page, "<code id=\"code\">(\\w+)</code>").Groups[1].Value;
        }

        [Fact]
        public void MastodonSignInExchangesTheCodeForTheAccount()
        {
            var server = StartMastodon(out int port);
            try
            {
                var client = new TweetLiveMastodonGeneralClient("http://127.0.0.1:" + port, "client-id", "client-secret", "svc");
                var code = CodeFromAuthorizePage(client);
                var account = client.CreateAccountFromCode(code);
                // The account name is built as @username@host, here with the port included because
                // the instance URL has one.
                Assert.Equal("@alice@127.0.0.1:" + port, account.Name);
                Assert.NotEmpty(account.AccessToken);

                // The server removed the code on first use, so a second exchange of the same code
                // gets 400 Bad Request.
                var reused = Assert.Throws<WebException>(() => client.CreateAccountFromCode(code));
                Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)reused.Response).StatusCode);
                Assert.Throws<WebException>(() => client.CreateAccountFromCode("wrong"));

                var wrongSecret = new TweetLiveMastodonGeneralClient("http://127.0.0.1:" + port, "client-id", "other", "svc");
                // A code fetched with the right client id is issued, but the token call is refused
                // because the secret differs.
                Assert.Throws<WebException>(() => wrongSecret.CreateAccountFromCode(CodeFromAuthorizePage(wrongSecret)));
            }
            finally
            {
                // The server loops forever, so it is killed here even when an assertion fails.
                server.Kill();
            }
        }

        [Fact]
        public void CodeDialogAsksAgainForAnEmptyOrRefusedCode()
        {
            // The callback accepts only the text good and throws WebException for anything else,
            // so each path through the dialog can be driven.
            var account = new TweetLiveMastodonAccount(null, "@a@b", "t");
            var form = new MastodonAuthorizeCodeForm("http://x.example/oauth/authorize", code =>
            {
                if (code != "good") throw new WebException("refused");
                return account;
            });
            var codeBox = form.Controls.Find("codeTextBox", false).Single();
            var message = form.Controls.Find("messageLabel", false).Single();
            var ok = (Button)form.Controls.Find("okButton", false).Single();
            form.Show();
            // With an empty box, the dialog shows its prompt message and leaves DialogResult at
            // None.
            ok.PerformClick();
            Assert.Equal("コードを入力してください。", message.Text);
            Assert.Equal(DialogResult.None, form.DialogResult);
            codeBox.Text = "bad";
            ok.PerformClick();
            // A refused code puts the callback's exception message into the label, and the result
            // stays None.
            Assert.Contains("refused", message.Text);
            Assert.Equal(DialogResult.None, form.DialogResult);
            // The surrounding spaces must be trimmed before the callback sees the text, since it
            // accepts only the exact string good.
            codeBox.Text = " good ";
            ok.PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Same(account, form.Account);
            form.Dispose();
        }
    }
}

namespace Tordadex.Tests
{
    public class AddonExampleTests
    {
        [Fact]
        public void ExampleMakesAnAddonThatLoadsBack()
        {
            var output = Path.Combine(Path.GetTempPath(), "tdx-example-addon.arc");
            // The seven arguments follow the example's usage order; the icon is the artwork file
            // from PlayerTests, whose size the last assertion expects to be 50 by 30.
            var example = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MakeMastodonAddon.exe") + "\" \"Local Mastodon\" http://127.0.0.1:8081 my-client my-secret local \"" + PlayerTests.ArtworkFile() + "\" \"" + output + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Standard output is read to the end before WaitForExit, so a full output pipe cannot
            // block the child while the test waits for it.
            example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            Assert.Equal(0, example.ExitCode);
            var client = MastodonAddonUtility.LoadFromArchive(new ArchiveReader(output));
            Assert.Equal(new[] { "Local Mastodon", "http://127.0.0.1:8081", "my-client", "my-secret", "local" },
                new[] { client.ServiceName, client.InstanceHost, client.ConsumerKey, client.ConsumerSecret, client.ServiceId });
            Assert.Equal(new Size(50, 30), client.GetServiceIcon().Size);
        }
    }
}
