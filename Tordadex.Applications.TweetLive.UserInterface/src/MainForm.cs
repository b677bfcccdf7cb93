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

        private CommonTopSmallBar topBar;
        private MediaInformationBox mediaInformationBox;
        private SeparatorBar separatorBar;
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
            // Set before any item is added, so every history row is built as a HistoryBoxElement,
            // which reads HistoryBoxItem fields.
            historyListView.ItemControlType = typeof(HistoryBoxElement);
            this.Load += (sender, e) =>
            {
                // Created on Load rather than in the constructor, so the window handle exists
                // before UpdateState callbacks use BeginInvoke.
                playerClient = new TweetLiveItunesClient();
                playerClient.Initialize();
                // The current state is shown once before subscribing, so the window isn't blank
                // until the player changes.
                showPlayState(playerClient.GetCurrentPlayState());
                // UpdateState comes from the player's thread.
                playerClient.UpdateState += (s, ev) =>
                {
                    // BeginInvoke needs a live handle; updates arriving before it exists or after
                    // disposal are dropped.
                    if (IsHandleCreated && !IsDisposed)
                        BeginInvoke(new Action(() => showPlayState(ev.PlayState)));
                };
            };
            // playerClient stays null if Load never ran, hence the null-conditional call.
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
            // state must not be null; its MediaInformation may be, which clears the texts and the
            // artwork.
            var info = state.MediaInformation;
            mediaInformationBox.MusicTitleText = info?.Title ?? "";
            mediaInformationBox.MusicArtistText = info?.Artist ?? "";
            mediaInformationBox.AlbumTitleText = info?.AlbumTitle ?? "";
            mediaInformationBox.AlbumArtwork = info?.AlbumArtwork;

            // Runs after the box switches to the new artwork, so the old state is never disposed
            // while still on screen.
            if (shownPlayState != null && !shownPlayStateInHistory)
                shownPlayState.Dispose();
            shownPlayState = state;
            shownPlayStateInHistory = false;

            // Compares with the last item added, not the last shown: repeated updates of A add one
            // row, but A, B, A adds three.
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
            this.topBar = new Tordadex.Applications.TweetLive.UserInterface.Controls.CommonTopSmallBar();
            this.mediaInformationBox = new Tordadex.Applications.TweetLive.UserInterface.Controls.MediaInformationBox();
            this.separatorBar = new Tordadex.Applications.TweetLive.UserInterface.Controls.SeparatorBar();
            this.historyListView = new Tordadex.CommonControls.CustomListView.CustomListView();
            this.addAccountButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // topBar
            // 
            this.topBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.topBar.Location = new System.Drawing.Point(0, 0);
            this.topBar.Name = "topBar";
            this.topBar.Size = new System.Drawing.Size(500, 60);
            this.topBar.TabIndex = 0;
            this.topBar.Text = "TweetLive";
            // 
            // mediaInformationBox
            // 
            this.mediaInformationBox.Location = new System.Drawing.Point(10, 70);
            this.mediaInformationBox.Name = "mediaInformationBox";
            this.mediaInformationBox.Size = new System.Drawing.Size(480, 110);
            this.mediaInformationBox.TabIndex = 1;
            // 
            // separatorBar
            // 
            this.separatorBar.Location = new System.Drawing.Point(10, 185);
            this.separatorBar.Name = "separatorBar";
            this.separatorBar.Size = new System.Drawing.Size(480, 2);
            this.separatorBar.TabIndex = 2;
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
            this.Controls.Add(this.separatorBar);
            this.Controls.Add(this.mediaInformationBox);
            this.Controls.Add(this.topBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "TweetLive";
            this.ResumeLayout(false);

        }
    }
}
