/*
 * Renders one list row for a service, with an icon square on the left and the name and a gray
 * description label beside it. ApplyItemInfo copies the name, description and icon from a
 * CustomListViewServiceItem, and any other item type gets only the base fields.
 */
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.CommonControls.CustomListView;
using System.Drawing;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    public class CustomListViewServiceElement : CustomListViewElement
    {
        private Label serviceDescriptionLabel;
        private Panel serviceIconPanel;

        public string DescriptionText
        {
            get { return this.serviceDescriptionLabel.Text; }
            // Null is rejected with TordadexArgumentNullException, so an item whose
            // DescriptionText is null makes ApplyItemInfo throw.
            set
            {
                if (value == null)
                    throw new TordadexArgumentNullException();
                this.serviceDescriptionLabel.Text = value;
            }
        }
        public Image IconImage
        {
            get { return this.serviceIconPanel.BackgroundImage; }
            set
            {
                // A null icon is not stored, and a gray placeholder bitmap is drawn instead, so
                // after construction the getter does not return null.
                if (value == null)
                {
                    this.setDummyImageToServiceIconPanel();
                    return;
                }
                this.serviceIconPanel.BackgroundImage = value;
            }
        }

        // Constructor
        public CustomListViewServiceElement() : base()
        {
            // Base layout
            base.Height = 60;
            
            // x = 60 places the text 10 px to the right of the icon, which spans x 10 to 50.
            this.textLabel.Location = new Point(40 + 20, 8);
            this.textLabel.AutoSize = true;
            this.textLabel.Dock = DockStyle.None;

            this.serviceDescriptionLabel = new Label();
            this.serviceDescriptionLabel.Text = "";
            this.serviceDescriptionLabel.Location = new Point(40 + 20, 30);
            this.serviceDescriptionLabel.AutoSize = true;
            this.serviceDescriptionLabel.ForeColor = Color.Gray;
            this.serviceDescriptionLabel.BackColor = Color.Transparent;
            base.Controls.Add(serviceDescriptionLabel);

            this.serviceIconPanel = new Panel();
            this.serviceIconPanel.Location = new Point(10, 10);
            // A 40x40 icon in a 60 px row leaves a 10 px margin above and below.
            this.serviceIconPanel.Size = new Size(40, 40);
            this.serviceIconPanel.BackColor = Color.Transparent;
            this.serviceIconPanel.BackgroundImageLayout = ImageLayout.Stretch;
            base.Controls.Add(serviceIconPanel);
            
            // Clicks on child controls don't reach the row, so they are forwarded to this
            // element's OnClick and the whole row reacts as one.
            this.serviceDescriptionLabel.Click += (sender,e) => this.OnClick(e);
            this.serviceIconPanel.Click += (sender, e) => this.OnClick(e);

            this.setDummyImageToServiceIconPanel();
        }

        private void setDummyImageToServiceIconPanel()
        {
            // The bitmap matches the panel at 40x40. The Graphics is disposed, but the bitmap is
            // kept because the panel now holds it as its background.
            var bmp = new Bitmap( /* width  :*/ serviceIconPanel.Width, /* height :*/ serviceIconPanel.Height );
            var gra = Graphics.FromImage( bmp );
            gra.FillRectangle( /* Brush :*/ Brushes.Gray, this.serviceIconPanel.ClientRectangle );
            gra.Dispose();
            this.serviceIconPanel.BackgroundImage = bmp;
        }

        public override void ApplyItemInfo( CustomListViewItem item )
        {
            // super
            base.ApplyItemInfo( item );


            if (item is CustomListViewServiceItem)
            {
                var serviceItem = (CustomListViewServiceItem)item;
                this.DescriptionText = serviceItem.DescriptionText;
                this.IconImage = serviceItem.ServiceIcon;
            }
        }
    }
}
