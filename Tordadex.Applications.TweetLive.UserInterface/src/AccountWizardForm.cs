/*
 * Runs a modal wizard in which the user picks one of the supplied clients, has that client create
 * an account, and gets the result back. The constructor builds three same-sized panels stacked at
 * one spot under the top bar, plus three buttons. The static ShowAccountWizard keeps the current
 * scene, the account and a close flag in locals shared by several lambdas. showCurrentScene
 * switches panels and button states, the button handlers step the scene, and a FormClosing handler
 * sends unflagged closes through the cancel confirmation. The caller receives the account from the
 * last sign-in, or null if none was produced.
 */
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.Applications.TweetLive.UserInterface.Controls;
using Tordadex.AssemblyInformationUtility;
using Tordadex.CommonControls.CustomListView;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.UserInterface
{
    /// <summary>
    /// The form has no navigation logic of its own: its controls are driven by the static
    /// ShowAccountWizard, which reaches the private fields directly.
    /// </summary>
    public class AccountWizardForm : Form
    {
        /// <summary>
        /// Next and back move by adding or subtracting one, so the members must keep this order
        /// with consecutive values.
        /// </summary>
        enum Scene
        {
            Start = 3,
            ServiceSelect,
            Authenticate,
            Done
        }

        private Panel startPanel;
        private Label startPanel_messageLabel;
        private Panel startPanel_imagePanel;

        private Panel servicePanel;
        private Label servicePanel_messageLabel;
        private CustomListView servicePanel_serviceListView;

        private Button nextButton;
        private Button prevButton;
        private Button cancelButton;

        private Panel finishPanel;
        private Label finishPanel_topLabel;
        private Label finishPanel_mainLabel;

        private System.ComponentModel.IContainer components = null;

        private CommonTopSmallBar topBar;

        public AccountWizardForm()
        {
            // Must run first because it creates topBar, which is set a few lines below.
            InitializeComponent();
            this.Text = "アカウントの追加";
            this.StartPosition = FormStartPosition.CenterScreen;
            // Takes the icon associated with the entry assembly's file, so the window shows the
            // running program's icon.
            this.Icon = Icon.ExtractAssociatedIcon(EntryAssemblyInformation.Path);

            topBar.Text = "アカウント追加ウィザード";

            // All three scene panels share this position and size, sitting directly under the
            // 60-pixel top bar and overlapping, so visibility alone decides which one is seen.
            var panelPoint = new Point(0, 60);
            var panelSize = new Size(600, 280);

            startPanel = new Panel();
            startPanel.Location = panelPoint;
            startPanel.Size = panelSize;
            startPanel.BackColor = Color.White;
            startPanel.Visible = true;

            startPanel_messageLabel = new Label();
            startPanel_messageLabel.Text = "ようこそ" + "\n\n" +
                "ウィザードを使用して、アカウントを認証・追加します。" + "\n" +
                "案内に従って認証をおこなってください。";
            startPanel_messageLabel.Location = new Point(190, 10);
            startPanel_messageLabel.Size = new Size(500, 260);
            startPanel_messageLabel.AutoSize = false;
            startPanel.Controls.Add(startPanel_messageLabel);

            startPanel_imagePanel = new Panel();
            startPanel_imagePanel.Location = new Point(10, 10);
            startPanel_imagePanel.Size = new Size(150, 260);
            startPanel_imagePanel.BackgroundImage = Properties.Resources.AccountWizard_StartImage1;
            startPanel.Controls.Add(startPanel_imagePanel);

            this.Controls.Add(startPanel);


            servicePanel = new Panel();
            servicePanel.Location = panelPoint;
            servicePanel.Size = panelSize;
            servicePanel.BackColor = Color.White;
            servicePanel.Visible = true;

            servicePanel_messageLabel = new Label();
            servicePanel_messageLabel.Text = "サービスを選択してください。";
            servicePanel_messageLabel.Location = new Point(10, 10);
            servicePanel_messageLabel.Width = servicePanel.Width;
            servicePanel_messageLabel.Height = 30;
            servicePanel.Controls.Add(servicePanel_messageLabel);

            servicePanel_serviceListView = new CustomListView();
            servicePanel_serviceListView.ItemControlType = typeof(CustomListViewServiceElement);
            servicePanel_serviceListView.Location = new Point(20, 40);
            servicePanel_serviceListView.Width = 560;
            // Leaves a 30-pixel bottom margin: 280 - 40 - 30 gives a list 210 pixels tall.
            servicePanel_serviceListView.Height = panelSize.Height - servicePanel_serviceListView.Top - 30;
            servicePanel.Controls.Add(servicePanel_serviceListView);

            this.Controls.Add(servicePanel);

            finishPanel = new Panel();
            finishPanel.Location = panelPoint;
            finishPanel.Size = panelSize;
            finishPanel.BackColor = Color.White;
            finishPanel.Visible = true;

            finishPanel_topLabel = new Label();
            finishPanel_topLabel.Text = "認証が完了しました";
            finishPanel_topLabel.Location = new Point(10, 10);
            finishPanel_topLabel.AutoSize = true;
            finishPanel_topLabel.Font = new Font("MS UI Gothic", 12, FontStyle.Bold);
            finishPanel.Controls.Add(finishPanel_topLabel);

            finishPanel_mainLabel = new Label();
            // The Done scene replaces this text with a message naming the account before the panel
            // is shown.
            finishPanel_mainLabel.Text = "認証が完了しました。";
            finishPanel_mainLabel.Location = new Point(20, 45);
            finishPanel_mainLabel.AutoSize = false;
            // Equal margins on both sides: 600 - 20 * 2 gives 560.
            finishPanel_mainLabel.Width = panelSize.Width - finishPanel_mainLabel.Left * 2;
            finishPanel_mainLabel.Height = 200;
            finishPanel.Controls.Add(finishPanel_mainLabel);

            this.Controls.Add(finishPanel);


            // The buttons sit at y 355, below the panel area, which ends at 60 + 280 = 340.
            nextButton = new Button();
            nextButton.Text = "次へ";
            nextButton.Location = new Point(480, 355);
            nextButton.Size = new Size(100, 25);
            this.Controls.Add(nextButton);

            prevButton = new Button();
            prevButton.Text = "戻る";
            prevButton.Location = new Point(370, 355);
            prevButton.Size = new Size(100, 25);
            this.Controls.Add(prevButton);

            cancelButton = new Button();
            cancelButton.Text = "キャンセル";
            cancelButton.Location = new Point(260, 355);
            cancelButton.Size = new Size(100, 25);
            this.Controls.Add(cancelButton);
        }

        /// <summary>
        /// Offers every client returned by TweetLiveAccountUtility.GetClients.
        /// </summary>
        public static ITweetLiveAccount ShowAccountWizard()
        {
            return ShowAccountWizard(TweetLiveAccountUtility.GetClients());
        }

        /// <summary>
        /// Blocks until the dialog closes and returns whatever account the lambdas last stored.
        /// </summary>
        public static ITweetLiveAccount ShowAccountWizard(ICollection<ITweetLiveClient> clients)
        {
            var form = new AccountWizardForm();

            // These locals are captured by every lambda below, so they are the wizard's shared
            // state for as long as the dialog is open.
            var currentScene = Scene.Start;
            var account = default(ITweetLiveAccount);
            var closeFlag = false;

            // Hides all panels first so that only the current scene's panel is visible, then
            // refreshes the button captions and enabled states for the scene it ends on.
            Action showCurrentScene = () =>
            {
                bool repeat;
                do
                {
                    repeat = false;

                    form.startPanel.Visible = false;
                    form.servicePanel.Visible = false;
                    form.finishPanel.Visible = false;

                    switch (currentScene)
                    {
                        case Scene.Start:
                            form.startPanel.Visible = true;
                            break;

                        case Scene.ServiceSelect:
                            form.servicePanel.Visible = true;
                            break;

                        // Authenticate is never left on screen. The form hides, the chosen
                        // client's sign-in runs synchronously, then the scene advances to Done (or
                        // goes back to ServiceSelect when it was closed) and the loop repeats to
                        // show it. Going back from Done lands here again and
                        // reruns the sign-in.
                        case Scene.Authenticate:
                            // The form is hidden for the whole sign-in so that only the client's
                            // own UI is on screen.
                            form.Visible = false;

                            // The cast holds because only CustomListViewServiceItem entries are
                            // added below, and index 0 is selected before the dialog opens.
                            var client = ((CustomListViewServiceItem)form.servicePanel_serviceListView.SelectedItem).Client;
                            account = client.CreateAccount();

                            form.Visible = true;
                            // A closed sign-in gives no account: back to the service page.
                            currentScene = (account == null) ? currentScene - 1 : currentScene + 1;
                            // Loops again so that the scene just chosen is shown within this same
                            // call.
                            repeat = true;
                            break;
                        case Scene.Done:
                            // Set here so that both the finish button's Close and the title-bar
                            // close pass FormClosing without the confirmation.
                            closeFlag = true;
                            form.finishPanel_mainLabel.Text = "アカウント「" + account.Name + "」が本アプリケーションから利用可能になりました。" + "\n\n" +
                               "本アプリケーションでのアカウントの利用を停止したい場合、本アプリケーションからの登録解除に加えサービス側での連携取り消し操作を行わなくてはならない場合がございます。" + "\n" +
                               "ご了承ください。";
                            form.finishPanel.Visible = true;
                            break;
                    }
                } while (repeat);

                // On Done, the next button turns into a finish button, and cancelling is disabled
                // because the account already exists.
                form.nextButton.Text = (currentScene == Scene.Done) ? "完了" : "次へ";
                form.prevButton.Enabled = (currentScene != Scene.Start);
                form.cancelButton.Enabled = (currentScene != Scene.Done);
            };

            // Shows the Start panel before the handlers are attached and the list is filled.
            showCurrentScene();

            // At Done this closes the form instead of stepping past the last scene.
            Action nextScene = () =>
            {
                if (currentScene == Scene.Done)
                {
                    form.Close();
                    return;
                }
                currentScene = currentScene + 1;
                showCurrentScene();
            };

            // The Start check is a second guard alongside the back button being disabled there.
            Action prevScene = () =>
            {
                if (currentScene == Scene.Start) return;
                currentScene = currentScene - 1;
                showCurrentScene();
            };

            // Does nothing if the user answers No. Otherwise the flag is set before disposing, so
            // any FormClosing raised afterwards is let through rather than asking again. From
            // Start or ServiceSelect the returned account is null, because those scenes are only
            // reached before a sign-in or after one that produced none.
            Action cancel = () =>
            {
                if (MessageBox.Show(form, "ウィザードは完了していません。" + "\n" + "中断してもよろしいですか", form.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                {
                    return;
                }
                closeFlag = true;
                form.Dispose();
            };
            
            form.nextButton.Click += (sender, e) => nextScene();
            form.prevButton.Click += (sender, e) => prevScene();
            form.cancelButton.Click += (sender, e) => cancel();

            // Any close not flagged as allowed, such as the title-bar button, is held back and
            // turned into the cancel confirmation.
            form.FormClosing += (sender, e) =>
            {
                if (closeFlag)
                {
                    e.Cancel = false;
                    return;
                }
                e.Cancel = true;
                cancel();
            };

            // Each client becomes one selectable entry on the service page, in the collection's
            // order.
            foreach (var c in clients)
            {
                var li = new CustomListViewServiceItem(c);
                form.servicePanel_serviceListView.Items.Add(li);
            }

            // Preselects the first entry so that the Authenticate scene has a selected item even
            // if the user never clicks the list.
            form.servicePanel_serviceListView.SelectedIndex = 0;

            // ShowDialog blocks here until the wizard is closed or cancelled.
            form.ShowDialog();
            form.Dispose();
            return account;
        }

        /// <summary>
        /// Frees the designer components container when it is set, then lets the base form release
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the top bar and the fixed-size, non-maximizable window that the constructor's
        /// panels and buttons are added to.
        /// </summary>
        private void InitializeComponent()
        {
            this.topBar = new Tordadex.Applications.TweetLive.UserInterface.Controls.CommonTopSmallBar();
            this.SuspendLayout();
            // 
            // topBar
            // 
            this.topBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(196)))), ((int)(((byte)(246)))));
            this.topBar.Location = new System.Drawing.Point(0, 0);
            this.topBar.MaximumSize = new System.Drawing.Size(1000, 60);
            this.topBar.MinimumSize = new System.Drawing.Size(10, 60);
            this.topBar.Name = "topBar";
            this.topBar.Size = new System.Drawing.Size(600, 60);
            this.topBar.TabIndex = 0;
            // 
            // AccountWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(597, 394);
            this.Controls.Add(this.topBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AccountWizardForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "AccountWizardForm";
            this.ResumeLayout(false);

        }
    }
}
