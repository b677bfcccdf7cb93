/*
 * Renders one playback-history row with a bold title, an artist line with the album beside it, and
 * a post button on the right. ApplyItemInfo fills the labels from a HistoryBoxItem and connects
 * the button to that item's OnPostButtonClick, which raises the item's PostButtonClick event.
 */
using System.Drawing;
using Tordadex.CommonControls.CustomListView;
using Tordadex.Applications.TweetLive.PlayingInformations;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    public class HistoryBoxElement : CustomListViewElement
    {
        private Label artistLabel;
        private Label albumLabel;

        private Button postButton;

        // Binding :
        public string ArtistText
        {
            get { return this.artistLabel.Text; }
            set { this.artistLabel.Text = value; }
        }
        public string AlbumText
        {
            get { return this.albumLabel.Text; }
            set { this.albumLabel.Text = value; }
        }

        // Constructor
        public HistoryBoxElement()
            : base()
        {
            // Base layout
            base.Height = 55;

            this.textLabel.Location = new Point(10, 10);
            this.textLabel.AutoSize = true;
            this.textLabel.Dock = DockStyle.None;
            // The title keeps its font family but becomes 12-point bold.
            this.textLabel.Font = new Font(this.textLabel.Font.Name, 12, FontStyle.Bold);

            this.artistLabel = new Label();
            this.artistLabel.Location = new Point(10, 35);
            this.artistLabel.AutoSize = true;
            this.artistLabel.BackColor = Color.Transparent;
            this.artistLabel.Font = new Font(this.artistLabel.Font, FontStyle.Bold );
            base.Controls.Add(artistLabel);

            this.albumLabel = new Label();
            // This x is provisional, because ApplyItemInfo moves the album label once the artist
            // label's width is known.
            this.albumLabel.Location = new Point(50, 35);
            this.albumLabel.AutoSize = true;
            this.albumLabel.BackColor = Color.Transparent;
            base.Controls.Add(albumLabel);

            // Post button :
            this.postButton = new Button();
            this.postButton.Text = "投稿";
            // In a 55 px row, a 25 px button at Top = 15 leaves 15 px below it, and Left = Width -
            // 120 leaves 20 px on the right. The bottom-right anchor keeps those margins when the
            // row resizes.
            this.postButton.Top = base.Height - 40;
            this.postButton.Left = base.Width - 120;
            this.postButton.Anchor = ( AnchorStyles.Bottom | AnchorStyles.Right );
            this.postButton.Size = new Size(100, 25);
            this.postButton.BackColor = SystemColors.Control;
            this.postButton.UseVisualStyleBackColor = true;
            base.Controls.Add( this.postButton );


            // Label clicks count as row clicks, but the post button is not forwarded, so its click
            // stays separate.
            this.artistLabel.Click += (sender, e) => this.OnClick(e);
            this.albumLabel.Click += (sender, e) => this.OnClick(e);
        }

        public override void ApplyItemInfo(CustomListViewItem item)
        {
            // super
            base.ApplyItemInfo(item);

            if (item is HistoryBoxItem)
            {
                var historyItem = (HistoryBoxItem)item;
                this.ArtistText = historyItem.Artist;
                this.AlbumText = historyItem.Album;
                // This runs after ArtistText is set, so the auto-sized width is current. For
                // example, an artist label 60 px wide at x 10 puts the album at x 80.
                this.albumLabel.Left = artistLabel.Left + artistLabel.Width + 10;

                this.postButton.Click += historyItem.OnPostButtonClick;
            }
        }
    }

}
