using System.Collections.Generic;

namespace Tordadex.Text
{
    /// <summary>
    /// EscapeSequenceCollection を KeyValuePair の列として列挙します。
    /// </summary>
    public interface IEnumerableESCollection
    {
        IEnumerator<EscapeSequenceCollection.KeyValuePair> GetEnumerator();
    }
}
