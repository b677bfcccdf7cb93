using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tordadex.Applications.TweetLive.AccountSystem;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    /// <summary>
    /// Current-track panel: 80x80 artwork at the left, with a bold title and the artist and album
    /// beside it.
    /// </summary>
    public class MediaInformationBox : UserControl
    {
        private IContainer components;
        private Panel panel1;
        private Label TitleLabel;
        private Label label1;
        private Label label2;
        private Label ArtistLabel;
        private Label AlbumLabel;

        // 曲のタイトル（表示名）
        public string MusicTitleText
        {
            get { return this.TitleLabel.Text; }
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
            get { return this.panel1.BackgroundImage; }
            // With a null image the panel shows only its Control-colored background.
            set { this.panel1.BackgroundImage = value; }
        }

        // コンストラクタ
        public MediaInformationBox()
        {
            this.InitializeComponent();
            // Zoom keeps the artwork's aspect ratio inside the square panel. This must follow
            // InitializeComponent, because panel1 only exists after it runs.
            this.panel1.BackgroundImageLayout = ImageLayout.Zoom;
        }

        // Resources are disposed here !!
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ArtistLabel = new System.Windows.Forms.Label();
            this.AlbumLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(80, 80);
            this.panel1.TabIndex = 0;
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
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(98, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "Artist:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(98, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Album:";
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
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(380, 100);
            this.Name = "MediaInformationBox";
            this.Size = new System.Drawing.Size(478, 178);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
