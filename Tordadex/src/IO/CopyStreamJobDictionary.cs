/*
 * Holds copy jobs as source-to-destination stream pairs and checks, before storing a pair, that
 * the source can be read and the destination written.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Tordadex.IO
{
    [Guid( "13D68EDB-8A15-467B-ABA5-AE95BCF393B1" )]
    public class CopyStreamJobDictionary : Dictionary<Stream, Stream>
    {
        private void _addJob( Stream source, Stream dest )
        {
            if ( !source.CanRead )
                throw new TordadexIOException( "CopyStreamJobDictionaryに読み込み可能でないストリームがソースストリームとして追加されました。" );

            if ( !dest.CanWrite )
                throw new TordadexIOException( "CopyStreamJobDictionaryに書き込み可能でないストリームがデストストリームとして追加されました。" );

            // Dictionary.Add throws ArgumentException if the same source stream is already a key.
            base.Add( source, dest );
        }

        /// <summary>
        /// Declared with new, so the checks run only through a CopyStreamJobDictionary reference;
        /// calls made through Dictionary or IDictionary reach the base Add directly.
        /// </summary>
        public new void Add( Stream source, Stream dest )
        {
            this._addJob( source, dest );
        }
    }
}
