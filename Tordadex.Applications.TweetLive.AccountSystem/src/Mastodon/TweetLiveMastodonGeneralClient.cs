using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon
{
    /// <summary>
    /// Mastodon インスタンスに OAuth (認可コード、アウトオブバンド) でサインインするクライアントです。
    /// </summary>
    public class TweetLiveMastodonGeneralClient : ITweetLiveClient
    {
        /// <summary>
        /// The out-of-band URI makes the server show the code on its page instead of redirecting,
        /// and the same value must be sent to both the authorize and the token endpoint.
        /// </summary>
        public const string RedirectUri = "urn:ietf:wg:oauth:2.0:oob";

        private string instanceHost;
        private string consumerKey;
        private string consumerSecret;
        private string serviceId;

        public string InstanceHost => instanceHost;
        public string ConsumerKey => consumerKey;
        public string ConsumerSecret => consumerSecret;
        public string ServiceId => serviceId;

        /// <summary>
        /// Virtual so add-on clients can report the name stored with them.
        /// </summary>
        public virtual string ServiceName => "Mastodon";

        /// <summary>
        /// インスタンスのアドレスです。スキームを含まないホスト名には https:// を付けます。
        /// </summary>
        public string ServiceUrl => instanceHost.Contains("://") ? instanceHost.TrimEnd('/') : "https://" + instanceHost;

        public TweetLiveMastodonGeneralClient(string instanceHost, string clientId, string clientSecret, string serviceId)
        {
            this.instanceHost = instanceHost;
            this.consumerKey = clientId;
            this.consumerSecret = clientSecret;
            this.serviceId = serviceId;
        }

        /// <summary>
        /// アイコンはありません。サービス一覧には灰色の四角が表示されます。
        /// </summary>
        public virtual Image GetServiceIcon() => null;

        public string GetAuthorizeUrl()
        {
            return ServiceUrl + "/oauth/authorize?client_id=" + Uri.EscapeDataString(consumerKey)
                + "&response_type=code&redirect_uri=" + Uri.EscapeDataString(RedirectUri)
                + "&scope=" + Uri.EscapeDataString("read write");
        }

        /// <summary>
        /// 認可ページをブラウザで開き、ページが示すコードをダイアログで受け取ってアカウントを作成します。
        /// ダイアログが閉じられた場合は null を返します。
        /// </summary>
        public ITweetLiveAccount CreateAccount()
        {
            var url = GetAuthorizeUrl();
            try
            {
                Process.Start(url);
            }
            catch (Exception)
            {
                // No browser: the dialog shows the address to open by hand.
            }
            // The dialog calls CreateAccountFromCode once per submitted code, so a rejected code
            // can be retried without leaving it.
            using (var dialog = new MastodonAuthorizeCodeForm(url, CreateAccountFromCode))
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.Account : null;
            }
        }

        /// <summary>
        /// 認可コードをアクセストークンに交換し、そのトークンのアカウントを取得します。
        /// 拒否されたコードやクライアントは WebException になります。
        /// </summary>
        public TweetLiveMastodonAccount CreateAccountFromCode(string code)
        {
            using (var web = new WebClient())
            {
                var form = new NameValueCollection
                {
                    { "grant_type", "authorization_code" },
                    { "code", code },
                    { "client_id", consumerKey },
                    { "client_secret", consumerSecret },
                    { "redirect_uri", RedirectUri },
                };
                // UploadValues posts the form URL-encoded; a non-success status throws
                // WebException, which the code dialog shows.
                var token = readJson<TokenResponse>(web.UploadValues(ServiceUrl + "/oauth/token", "POST", form));
                // The header is added only after the token call, so the token request itself goes
                // without it.
                web.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.AccessToken;
                var account = readJson<AccountResponse>(web.DownloadData(ServiceUrl + "/api/v1/accounts/verify_credentials"));
                return new TweetLiveMastodonAccount(this, "@" + account.UserName + "@" + new Uri(ServiceUrl).Authority, token.AccessToken);
            }
        }

        private static T readJson<T>(byte[] json)
        {
            // Members that are not declared on T are ignored, so only access_token and username
            // are read from the responses.
            return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(json));
        }

        [DataContract]
        private class TokenResponse
        {
            [DataMember(Name = "access_token")]
            public string AccessToken { get; set; }
        }

        [DataContract]
        private class AccountResponse
        {
            [DataMember(Name = "username")]
            public string UserName { get; set; }
        }
    }

    /// <summary>
    /// Mastodon のアカウントです。名前は @ユーザー名@インスタンス です。
    /// </summary>
    public class TweetLiveMastodonAccount : ITweetLiveAccount
    {
        private TweetLiveMastodonGeneralClient client;
        private string name;
        private string accessToken;

        public TweetLiveMastodonGeneralClient Client => client;
        public string Name => name;
        public string AccessToken => accessToken;

        public TweetLiveMastodonAccount(TweetLiveMastodonGeneralClient client, string name, string accessToken)
        {
            this.client = client;
            this.name = name;
            this.accessToken = accessToken;
        }
    }
}
