using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.Applications.TweetLive.PlayingInformations;
using Tordadex.Applications.TweetLive.PlayingInformations.Itunes;
using Tordadex.Applications.TweetLive.UserInterface.Controls;
using Tordadex.CommonControls.CustomListView;

namespace Tordadex.Applications.TweetLive.UserInterface
{
    /// <summary>
    /// Main window: the current track of the player, the history of the tracks played, and the
    /// account wizard.
    /// </summary>
    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        private CommonTopSmallBar commonTopSmallBar1;
        private MediaInformationBox mediaInformationBox1;
        private SeparatorBar separatorBar1;
        private CustomListView historyListView;
        private Button addAccountButton;

        private TweetLiveItunesClient playerClient;
        private PlayState shownPlayState;
        private bool shownPlayStateInHistory;
        private MediaInformation lastHistoryInformation;
        private List<ITweetLiveAccount> accounts;

        /// <summary>
        /// Accounts added with the account wizard.
        /// </summary>
        public List<ITweetLiveAccount> Accounts => accounts;

        public MainForm()
        {
            InitializeComponent();
            accounts = new List<ITweetLiveAccount>();
            historyListView.ItemControlType = typeof(HistoryBoxElement);
            this.Load += (sender, e) =>
            {
                playerClient = new TweetLiveItunesClient();
                playerClient.Initialize();
                showPlayState(playerClient.GetCurrentPlayState());
                // UpdateState comes from the player's thread.
                playerClient.UpdateState += (s, ev) =>
                {
                    if (IsHandleCreated && !IsDisposed)
                        BeginInvoke(new Action(() => showPlayState(ev.PlayState)));
                };
            };
            this.FormClosed += (sender, e) => playerClient?.Dispose();
            addAccountButton.Click += (sender, e) =>
            {
                var account = AccountWizardForm.ShowAccountWizard();
                if (account != null)
                    accounts.Add(account);
            };
        }

        /// <summary>
        /// Shows the track and adds it to the history when it differs from the last one added. A
        /// shown state that is replaced is disposed unless the history keeps its information.
        /// </summary>
        private void showPlayState(PlayState state)
        {
            var info = state.MediaInformation;
            mediaInformationBox1.MusicTitleText = info?.Title ?? "";
            mediaInformationBox1.MusicArtistText = info?.Artist ?? "";
            mediaInformationBox1.AlbumTitleText = info?.AlbumTitle ?? "";
            mediaInformationBox1.AlbumArtwork = info?.AlbumArtwork;

            if (shownPlayState != null && !shownPlayStateInHistory)
                shownPlayState.Dispose();
            shownPlayState = state;
            shownPlayStateInHistory = false;

            if (info != null && (lastHistoryInformation == null || !info.InformationEquals(lastHistoryInformation)))
            {
                historyListView.Items.Add(new HistoryBoxItem(info));
                lastHistoryInformation = info;
                shownPlayStateInHistory = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.commonTopSmallBar1 = new Tordadex.Applications.TweetLive.UserInterface.Controls.CommonTopSmallBar();
            this.mediaInformationBox1 = new Tordadex.Applications.TweetLive.UserInterface.Controls.MediaInformationBox();
            this.separatorBar1 = new Tordadex.Applications.TweetLive.UserInterface.Controls.SeparatorBar();
            this.historyListView = new Tordadex.CommonControls.CustomListView.CustomListView();
            this.addAccountButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // commonTopSmallBar1
            // 
            this.commonTopSmallBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.commonTopSmallBar1.Location = new System.Drawing.Point(0, 0);
            this.commonTopSmallBar1.Name = "commonTopSmallBar1";
            this.commonTopSmallBar1.Size = new System.Drawing.Size(500, 60);
            this.commonTopSmallBar1.TabIndex = 0;
            this.commonTopSmallBar1.Text = "TweetLive";
            // 
            // mediaInformationBox1
            // 
            this.mediaInformationBox1.Location = new System.Drawing.Point(10, 70);
            this.mediaInformationBox1.Name = "mediaInformationBox1";
            this.mediaInformationBox1.Size = new System.Drawing.Size(480, 110);
            this.mediaInformationBox1.TabIndex = 1;
            // 
            // separatorBar1
            // 
            this.separatorBar1.Location = new System.Drawing.Point(10, 185);
            this.separatorBar1.Name = "separatorBar1";
            this.separatorBar1.Size = new System.Drawing.Size(480, 2);
            this.separatorBar1.TabIndex = 2;
            // 
            // historyListView
            // 
            this.historyListView.Location = new System.Drawing.Point(10, 197);
            this.historyListView.Name = "historyListView";
            this.historyListView.Size = new System.Drawing.Size(480, 300);
            this.historyListView.TabIndex = 3;
            // 
            // addAccountButton
            // 
            this.addAccountButton.Location = new System.Drawing.Point(340, 507);
            this.addAccountButton.Name = "addAccountButton";
            this.addAccountButton.Size = new System.Drawing.Size(150, 25);
            this.addAccountButton.TabIndex = 4;
            this.addAccountButton.Text = "アカウントの追加";
            this.addAccountButton.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(500, 542);
            this.Controls.Add(this.addAccountButton);
            this.Controls.Add(this.historyListView);
            this.Controls.Add(this.separatorBar1);
            this.Controls.Add(this.mediaInformationBox1);
            this.Controls.Add(this.commonTopSmallBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "TweetLive";
            this.ResumeLayout(false);

        }
    }
}
