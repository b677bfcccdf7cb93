/*
 * Parses a query string of the form k1=v1&k2&... into the dictionary it extends. Each
 * '&'-separated piece is split on '='. The first part is the key, stored as given, and the rest is
 * rejoined and URL-decoded with the encoding passed to the constructor. A piece without '=' maps
 * its key to null. Add(string) hides Dictionary's Add and runs the same parse, so a later piece
 * overwrites an earlier one with the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Tordadex.Http
{
    /// <summary>
    /// QueryStringをDictionaryにします。
    /// string.Splitの後に行われる作業を頼まなくなります。
    /// QueryString基礎定義(key1=value1&key2=value2&key3&...&keyN=valueN) で値を省略したキーに対応する値はnullになります。
    /// </summary>
    [System.Runtime.InteropServices.Guid("537FE0CC-0CEF-46F0-90DD-FEDE92786BB3")]
    public class QueryStringDictionary : Dictionary<string, string>
    {
        // エンコードするときに使う文字コードです
        Encoding encoding;

        /// <summary>
        /// encodingはエンコードするときに使われる文字コードです。
        /// queryStringは基礎定義(key1=value1&key2=value2&key3&...&keyN=valueN)で定義されます。
        /// </summary>
        public QueryStringDictionary(Encoding encoding, string queryString)
            : base()
        {
            this.encoding = encoding;
            _addFromQueryString(queryString);
        }

        /// <summary>
        /// QueryStringをリストに追加します。(値のデコードにはインスタンス化する時に指定した文字コードを使用します。）
        /// </summary>
        /// <param name="queryString">クエリー(QueryString基礎定義(key1=value1&key2=value2&key3&...&keyN=valueN) )</param>
        private void _addFromQueryString(string queryString)
        {
            foreach (string query in queryString.Split('&'))
            {
                List<string> keyVal = new List<string>(query.Split('='));

                if (keyVal.Count == 1)
                {
                    // The indexer is used instead of Add, so a repeated key overwrites rather than
                    // throws; an empty piece, as in "a&&b", stores key "" with null.
                    this[keyVal[0]] = null;
                }
                else
                {
                    string key = keyVal[0];
                    keyVal.RemoveAt(0);

                    // Rejoining restores any '=' inside the value: "a=b=c" gives key "a" and value
                    // "b=c", and "x=" gives an empty string, not null.
                    this[key] = HttpUtility.UrlDecode(string.Join("=", keyVal.ToArray()), encoding);
                }
            }
        }

        /// <summary>
        /// QueryStringをDictionaryに追加します。
        /// </summary>
        /// <param name="queryString">QueryString基礎定義(key1=value1&key2=value2&key3&...&keyN=valueN)</param>
        public new void Add(string queryString)
        {
            _addFromQueryString(queryString);
        }
    }
}
