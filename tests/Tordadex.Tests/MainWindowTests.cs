/*
 * Drives the Windows Forms UI. The first test opens the main window with track states given
 * through PlayerTests.SetTrack and checks the media box, the artwork and one history row per new
 * track, including the row's post button. The second test runs the account wizard modally while a
 * timer clicks through its pages, using a fake client whose first sign-in fails. Updates after the
 * window is shown are awaited by pumping the message loop.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Tordadex.Applications.TweetLive.UserInterface;
using Tordadex.Applications.TweetLive.UserInterface.Controls;
using Tordadex.CommonControls.CustomListView;
using Xunit;

namespace Tordadex.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Processes pending messages every 20 ms until the condition holds or the time runs out. A
        /// timeout does not fail the test; the assertions after the call do.
        /// </summary>
        static void PumpUntil(Func<bool> condition, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void MainWindowShowsTheTrackAndAddsOneHistoryRowPerNewTrack()
        {
            PlayerTests.SetTrack("state=playing\nname=One\nartist=Singer\nalbum=Record\nartwork=" + PlayerTests.ArtworkFile() + "\n");
            using (var form = new MainForm())
            {
                form.Show();
                var box = form.Controls.OfType<MediaInformationBox>().Single();
                var history = form.Controls.OfType<CustomListView>().Single();
                Assert.Equal(new[] { "One", "Singer", "Record" }, new[] { box.MusicTitleText, box.MusicArtistText, box.AlbumTitleText });
                // The test expects the artwork to be shown at a width of 400.
                Assert.Equal(400, box.AlbumArtwork.Width);
                Assert.Single(history.Items);

                // A stopped state for the same track clears the artwork and adds no history row.
                PlayerTests.SetTrack("state=stopped\nname=One\nartist=Singer\nalbum=Record\n");
                PumpUntil(() => box.AlbumArtwork == null, 3000);
                Assert.Null(box.AlbumArtwork);
                Assert.Single(history.Items);

                PlayerTests.SetTrack("state=playing\nname=Two\nartist=Other\nalbum=Single\n");
                PumpUntil(() => box.MusicTitleText == "Two", 3000);
                // After the title changes, a further 600 ms of pumping passes before the history
                // is checked.
                PumpUntil(() => false, 600);
                Assert.Equal(new[] { "One", "Two" }, history.Items.Select(i => i.Text));
                var row = (HistoryBoxElement)ControlsAndElementsTests.Elements(history)[1];
                Assert.Equal("Other", row.ArtistText);

                // Clicking the row's only button must raise its item's PostButtonClick exactly
                // once.
                var posted = 0;
                ((HistoryBoxItem)history.Items[1]).PostButtonClick += (s, e) => posted++;
                row.Controls.OfType<Button>().Single().PerformClick();
                Assert.Equal(1, posted);
                form.Close();
            }
        }
    }
}

namespace Tordadex.Tests
{
    using System.Collections.Generic;
    using System.Drawing;
    using Tordadex.Applications.TweetLive.AccountSystem;

    public class AccountWizardTests
    {
        /// <summary>
        /// A fake that acts as both the service client and the account it creates. CreateAccount
        /// returns null on the first try and itself on the second, so the wizard sees one failed
        /// sign-in.
        /// </summary>
        class SignIn : ITweetLiveClient, ITweetLiveAccount
        {
            public int Tries;
            public string ServiceName => "Test service";
            public string ServiceUrl => "http://127.0.0.1:1";
            public string Name => "@tester@127.0.0.1:1";
            public Image GetServiceIcon() => null;
            public ITweetLiveAccount CreateAccount() => ++Tries == 1 ? null : this;
        }

        [Fact]
        public void WizardSignsInWithTheChosenServiceAndGoesBackWhenSignInIsClosed()
        {
            EntryDomain.Run(WizardScenario);
        }

        public static void WizardScenario()
        {
            var client = new SignIn();
            var seen = new List<string>();
            // Each timer tick performs the next queued step on the visible wizard, because
            // ShowAccountWizard shows the form modally and returns only when it closes.
            var steps = new Queue<Action<Form>>();
            Func<Form, string, Button> button = (f, text) => f.Controls.OfType<Button>().Single(b => b.Text == text);
            Func<Form, string> visibleLabels = f => string.Join("|", f.Controls.OfType<Panel>().Where(p => p.Visible).SelectMany(p => p.Controls.OfType<Label>()).Select(l => l.Text));
            steps.Enqueue(f => button(f, "次へ").PerformClick());
            // Each later step records the labels on the visible panels before clicking through.
            steps.Enqueue(f => { seen.Add(visibleLabels(f)); button(f, "次へ").PerformClick(); });
            steps.Enqueue(f => { seen.Add(visibleLabels(f)); button(f, "次へ").PerformClick(); });
            steps.Enqueue(f => { seen.Add(visibleLabels(f)); button(f, "完了").PerformClick(); });
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var wizard = Application.OpenForms.OfType<AccountWizardForm>().FirstOrDefault(f => f.Visible);
                if (wizard != null && steps.Count > 0)
                    steps.Dequeue()(wizard);
            };
            timer.Start();
            var account = AccountWizardForm.ShowAccountWizard(new List<ITweetLiveClient> { client });
            timer.Stop();

            Assert.Same(client, account);
            // Two tries mean the failed first sign-in sent the wizard back to service choice;
            // seen[1] repeats the first page's prompt. The final page names the account.
            Assert.Equal(2, client.Tries);
            Assert.Equal("サービスを選択してください。", seen[0]);
            Assert.Equal("サービスを選択してください。", seen[1]);
            Assert.Contains("アカウント「@tester@127.0.0.1:1」が本アプリケーションから利用可能になりました。", seen[2]);
        }
    }
}
