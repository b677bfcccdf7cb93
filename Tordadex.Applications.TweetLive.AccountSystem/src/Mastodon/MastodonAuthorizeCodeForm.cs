using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon
{
    /// <summary>
    /// 認可ページのアドレスを示し、ページが示すコードを受け取るダイアログです。
    /// 空のコードや拒否されたコードではその旨を示して、もう一度入力を求めます。
    /// </summary>
    public class MastodonAuthorizeCodeForm : Form
    {
        private TextBox urlTextBox;
        private TextBox codeTextBox;
        private Label messageLabel;
        private Button okButton;
        private Func<string, TweetLiveMastodonAccount> createAccount;

        /// <summary>
        /// Set only when createAccount returns without a WebException, so read it only after
        /// ShowDialog returns OK.
        /// </summary>
        public TweetLiveMastodonAccount Account { get; private set; }

        public MastodonAuthorizeCodeForm(string authorizeUrl, Func<string, TweetLiveMastodonAccount> createAccount)
        {
            this.createAccount = createAccount;
            this.Text = "Mastodon の認証";
            this.ClientSize = new Size(480, 170);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            var urlLabel = new Label { Text = "ブラウザで次のページを開き、表示されたコードを入力してください。", Location = new Point(10, 10), Size = new Size(460, 20) };
            urlTextBox = new TextBox { Text = authorizeUrl, ReadOnly = true, Location = new Point(10, 32), Size = new Size(460, 20) };
            var codeLabel = new Label { Text = "コード:", Location = new Point(10, 67), Size = new Size(60, 20) };
            codeTextBox = new TextBox { Name = "codeTextBox", Location = new Point(70, 64), Size = new Size(400, 20) };
            messageLabel = new Label { Name = "messageLabel", ForeColor = Color.Red, Location = new Point(10, 95), Size = new Size(460, 30) };
            okButton = new Button { Name = "okButton", Text = "OK", Location = new Point(290, 135), Size = new Size(85, 25) };
            var cancelButton = new Button { Text = "キャンセル", DialogResult = DialogResult.Cancel, Location = new Point(385, 135), Size = new Size(85, 25) };
            // The OK button has no DialogResult of its own, so the dialog stays open until submit
            // accepts a code and sets DialogResult to OK.
            okButton.Click += (sender, e) => submit();
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.Controls.AddRange(new Control[] { urlLabel, urlTextBox, codeLabel, codeTextBox, messageLabel, okButton, cancelButton });
        }

        private void submit()
        {
            // Trim drops spaces or line breaks pasted along with the code, so an all-blank entry
            // counts as empty.
            var code = codeTextBox.Text.Trim();
            if (code == "")
            {
                messageLabel.Text = "コードを入力してください。";
                return;
            }
            try
            {
                // Only WebException is caught here; any other exception from createAccount leaves
                // the click handler.
                Account = createAccount(code);
            }
            catch (WebException ex)
            {
                messageLabel.Text = "コードが受け付けられませんでした。もう一度認証してください。\n" + ex.Message;
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
