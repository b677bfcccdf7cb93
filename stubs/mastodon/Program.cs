// Stand-in for a Mastodon instance's sign-in, which can't be reached here.
// Usage: mono MastodonStandIn.exe PORT CLIENT_ID CLIENT_SECRET USERNAME
// Listens on http://127.0.0.1:PORT/ and answers the three calls of the OAuth authorization-code
// sign-in: the authorize page (a fresh code for its client id), /oauth/token (a code it issued,
// once, with the right client id and secret, for a fresh token; else 400) and
// /api/v1/accounts/verify_credentials (the account for a token it issued; else 401).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace MastodonStandIn
{
    /// <summary>
    /// Serves requests one at a time in a single loop that never returns, and keeps issued codes
    /// and tokens in in-memory sets that last only as long as the process. A code is removed from
    /// its set before the other token checks run, so any token request naming it uses it up, even
    /// one refused for a wrong secret or method. Any exception during a request is logged and
    /// answered with 500.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string clientId = args[1], clientSecret = args[2], userName = args[3];
            var codes = new HashSet<string>();
            var tokens = new HashSet<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Mastodon stand-in on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                try
                {
                    switch (request.Url.AbsolutePath)
                    {
                        case "/oauth/authorize":
                            if (request.QueryString["client_id"] != clientId || request.QueryString["response_type"] != "code")
                            {
                                Answer(context, 400, "text/html", "<html><body>Unknown client.</body></html>");
                                break;
                            }
                            var code = Guid.NewGuid().ToString("N");
                            lock (codes) codes.Add(code);
                            Answer(context, 200, "text/html", "<html><body><p>Copy this authorization code into the application:</p><code id=\"code\">" + code + "</code></body></html>");
                            break;
                        case "/oauth/token":
                            NameValueCollection form;
                            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                                form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                            bool issued;
                            lock (codes) issued = codes.Remove(form["code"] ?? "");
                            if (request.HttpMethod != "POST" || form["grant_type"] != "authorization_code" || !issued
                                || form["client_id"] != clientId || form["client_secret"] != clientSecret)
                            {
                                Answer(context, 400, "application/json", "{\"error\":\"invalid_grant\",\"error_description\":\"The provided authorization grant is invalid.\"}");
                                break;
                            }
                            var token = Guid.NewGuid().ToString("N");
                            lock (tokens) tokens.Add(token);
                            Answer(context, 200, "application/json", "{\"access_token\":\"" + token + "\",\"token_type\":\"Bearer\",\"scope\":\"read write\"}");
                            break;
                        case "/api/v1/accounts/verify_credentials":
                            var auth = request.Headers["Authorization"] ?? "";
                            bool known;
                            lock (tokens) known = auth.StartsWith("Bearer ") && tokens.Contains(auth.Substring(7));
                            if (!known)
                            {
                                Answer(context, 401, "application/json", "{\"error\":\"The access token is invalid\"}");
                                break;
                            }
                            Answer(context, 200, "application/json", "{\"id\":\"1\",\"username\":\"" + userName + "\",\"acct\":\"" + userName + "\",\"display_name\":\"" + userName + "\"}");
                            break;
                        default:
                            Answer(context, 404, "text/plain", "Not found");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Answer(context, 500, "text/plain", "Error");
                }
            }
        }

        private static void Answer(HttpListenerContext context, int status, string type, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
