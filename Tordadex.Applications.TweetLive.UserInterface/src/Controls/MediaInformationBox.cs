/*
 * Shows a track's artwork in a square panel, with its title, artist and album in labels. Each
 * property reads or writes one child control directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tordadex.Applications.TweetLive.AccountSystem;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    public class MediaInformationBox : UserControl
    {
        private IContainer components;
        private Panel artworkPanel;
        /// <summary>
        /// The text labels start at x 98, which is 6 px right of the artwork's edge at x 92. The
        /// value labels line up at x 157, after their captions.
        /// </summary>
        private Label TitleLabel;
        private Label artistCaptionLabel;
        private Label albumCaptionLabel;
        private Label ArtistLabel;
        private Label AlbumLabel;

        // 曲のタイトル（表示名）
        public string MusicTitleText
        {
            get { return this.TitleLabel.Text; }
            // The labels auto-size, so a long title widens its label instead of wrapping.
            // MinimumSize keeps the box at least 380x100.
            set { this.TitleLabel.Text = value; }
        }
        // 曲の作者（アーティスト）
        public string MusicArtistText
        {
            get { return this.ArtistLabel.Text; }
            set { this.ArtistLabel.Text = value; }
        }
        // Album名
        public string AlbumTitleText
        {
            get { return this.AlbumLabel.Text; }
            set { this.AlbumLabel.Text = value; }
        }
        // アルバムアートワーク
        public Image AlbumArtwork
        {
            // The image is stored on the panel unchanged, and the constructor's Zoom layout scales
            // it into the 80x80 square.
            get { return this.artworkPanel.BackgroundImage; }
            set { this.artworkPanel.BackgroundImage = value; }
        }

        // コンストラクタ
        public MediaInformationBox()
        {
            this.InitializeComponent();
            // Zoom keeps the artwork's aspect ratio inside the square panel. This must follow
            // InitializeComponent, because artworkPanel only exists after it runs.
            this.artworkPanel.BackgroundImageLayout = ImageLayout.Zoom;
        }

        // Resources are disposed here !!
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            // components is disposed only on an explicit Dispose, not from a finalizer, before the
            // base call releases the control and its children.
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.artworkPanel = new System.Windows.Forms.Panel();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.artistCaptionLabel = new System.Windows.Forms.Label();
            this.albumCaptionLabel = new System.Windows.Forms.Label();
            this.ArtistLabel = new System.Windows.Forms.Label();
            this.AlbumLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // artworkPanel
            // 
            this.artworkPanel.BackColor = System.Drawing.SystemColors.Control;
            this.artworkPanel.Location = new System.Drawing.Point(12, 12);
            this.artworkPanel.Name = "artworkPanel";
            this.artworkPanel.Size = new System.Drawing.Size(80, 80);
            this.artworkPanel.TabIndex = 0;
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.TitleLabel.Location = new System.Drawing.Point(98, 21);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(52, 16);
            this.TitleLabel.TabIndex = 1;
            this.TitleLabel.Text = "label1";
            // 
            // artistCaptionLabel
            // 
            this.artistCaptionLabel.AutoSize = true;
            this.artistCaptionLabel.Location = new System.Drawing.Point(98, 48);
            this.artistCaptionLabel.Name = "artistCaptionLabel";
            this.artistCaptionLabel.Size = new System.Drawing.Size(36, 12);
            this.artistCaptionLabel.TabIndex = 2;
            this.artistCaptionLabel.Text = "Artist:";
            // 
            // albumCaptionLabel
            // 
            this.albumCaptionLabel.AutoSize = true;
            this.albumCaptionLabel.Location = new System.Drawing.Point(98, 70);
            this.albumCaptionLabel.Name = "albumCaptionLabel";
            this.albumCaptionLabel.Size = new System.Drawing.Size(39, 12);
            this.albumCaptionLabel.TabIndex = 3;
            this.albumCaptionLabel.Text = "Album:";
            // 
            // ArtistLabel
            // 
            this.ArtistLabel.AutoSize = true;
            this.ArtistLabel.Location = new System.Drawing.Point(157, 48);
            this.ArtistLabel.Name = "ArtistLabel";
            this.ArtistLabel.Size = new System.Drawing.Size(63, 12);
            this.ArtistLabel.TabIndex = 4;
            this.ArtistLabel.Text = "ArtistName";
            // 
            // AlbumLabel
            // 
            this.AlbumLabel.AutoSize = true;
            this.AlbumLabel.Location = new System.Drawing.Point(157, 70);
            this.AlbumLabel.Name = "AlbumLabel";
            this.AlbumLabel.Size = new System.Drawing.Size(66, 12);
            this.AlbumLabel.TabIndex = 5;
            this.AlbumLabel.Text = "AlbumName";
            // 
            // MediaInformationBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.AlbumLabel);
            this.Controls.Add(this.ArtistLabel);
            this.Controls.Add(this.albumCaptionLabel);
            this.Controls.Add(this.artistCaptionLabel);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.artworkPanel);
            this.MinimumSize = new System.Drawing.Size(380, 100);
            this.Name = "MediaInformationBox";
            this.Size = new System.Drawing.Size(478, 178);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
