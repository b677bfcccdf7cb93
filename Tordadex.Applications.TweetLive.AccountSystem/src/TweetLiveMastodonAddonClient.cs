/*
 * Mastodon client whose display name and icon are the constructor's values; host, client id,
 * client secret and service id go to the base client.
 */
using System;
using System.Drawing;

namespace Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon
{
    public class TweetLiveMastodonAddonClient
        : Mastodon.TweetLiveMastodonGeneralClient
    {
        private string serviceName;
        private Image serviceIcon;

        public override String ServiceName => serviceName;

        public TweetLiveMastodonAddonClient(string serviceName, string instanceHost, string clientId, string clientSecret, String serviceId, Image serviceIcon) : base(instanceHost, clientId, clientSecret, serviceId)
        {
            this.serviceName = serviceName;
            this.serviceIcon = serviceIcon;
        }

        /// <summary>
        /// Returns the constructor's Image instance itself.
        /// </summary>
        public override Image GetServiceIcon() => serviceIcon;
    }
}
