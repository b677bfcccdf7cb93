/*
 * Holds the data for one service row: a name, a description and an icon, plus the client they came
 * from when one is given. The second constructor takes those values from an ITweetLiveClient and
 * keeps the client, while the first leaves Client null.
 */
using System;
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.CommonControls.CustomListView;
using System.Drawing;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    public class CustomListViewServiceItem : CustomListViewItem
    {
        private string descriptionText;
        private Image serviceIcon;
        private ITweetLiveClient client;

        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                this.descriptionText = value;
                // Both setters raise the base OnTextChanged, so a change of description or icon is
                // signalled the same way as a change of name.
                base.OnTextChanged(new EventArgs());
            }
        }
        public Image ServiceIcon
        {
            get { return serviceIcon; }
            set
            {
                this.serviceIcon = value;
                base.OnTextChanged(new EventArgs());
            }
        }
        public ITweetLiveClient Client
        {
            get { return this.client; }
        }

        // Constructor
        public CustomListViewServiceItem(string text, string descriptionText, Image serviceIcon) : base(text)
        {
            this.descriptionText = descriptionText;
            this.serviceIcon = serviceIcon;
            this.client = null;
        }

        // Constructor 2
        public CustomListViewServiceItem(ITweetLiveClient client)
            : this(client.ServiceName, client.ServiceUrl, client.GetServiceIcon())
        {
            // The chained constructor has already read ServiceName, ServiceUrl (used as the
            // description) and the icon from the client, so a null client fails before this line
            // runs.
            this.client = client;
        }
    }
}
