/*
 * Carries one history entry (title, artist, album and a MediaInformation) and relays the row's
 * post-button click as its own PostButtonClick event.
 */
using Tordadex.Applications.TweetLive.PlayingInformations;
using Tordadex.CommonControls.CustomListView;
using System;

namespace Tordadex.Applications.TweetLive.UserInterface.Controls
{
    public class HistoryBoxItem : CustomListViewItem
    {
        // Member fields
        private string artist;
        private string album;
        private MediaInformation mediaInformation;

        public string Artist
        {
            get { return this.artist; }
        }
        public string Album
        {
            get { return this.album; }
        }

        public MediaInformation MediaInformation
        {
            get { return this.mediaInformation; }
        }

        // Event handler :
        public event EventHandler PostButtonClick;

        // Constructor
        public HistoryBoxItem(string title, string artist, string album)
        {
            base.Text = title;
            this.artist = artist;
            this.album = album;

            // Only the album, artist and title are known here, so the other MediaInformation
            // arguments are null.
            this.mediaInformation = new MediaInformation(null, album, null, artist, title, null, null);
        }

        // Constructor 2
        public HistoryBoxItem(MediaInformation mediaInfo)
            : this(mediaInfo.Title,
            mediaInfo.Artist,
            mediaInfo.AlbumTitle)
        {
            // Replaces the partial MediaInformation built by the chained constructor with the
            // caller's full one. A null mediaInfo fails in that chained call.
            this.mediaInformation = mediaInfo;
        }

        // OnPostButtonClick :
        internal void OnPostButtonClick(object sender, EventArgs e)
        {
            // Copying the handler to a local means an unsubscription between the null check and
            // the call cannot leave it null.
            var handler = PostButtonClick;
            if (handler != null)
                handler(sender, e);
        }
    }
}
