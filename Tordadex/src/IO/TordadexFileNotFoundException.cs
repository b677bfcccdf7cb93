using System;
using System.Runtime.InteropServices;

namespace Tordadex.IO
{
    /// <summary>
    /// File-not-found exception that also carries ITordadexIOException, so callers can catch
    /// this library's I/O errors as one group.
    /// </summary>
    [Guid( "6CD93CD7-0215-4C40-BE8E-6FA9385489A8" )]
    [Serializable]
    public class TordadexFileNotFoundException : System.IO.FileNotFoundException, Tordadex.ITordadexIOException
    {
        /// <summary>
        /// Needed so the exception can be rebuilt after serialization; the base restores the
        /// message and file name.
        /// </summary>
        protected TordadexFileNotFoundException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) :
            base( info, context )
        { }
        public TordadexFileNotFoundException() : base() { }
        public TordadexFileNotFoundException( String message ) : base( message ) { }
        public TordadexFileNotFoundException( String message, Exception innerException ) : base( message, innerException ) { }
        /// <summary>
        /// The file name goes to the base FileName property, not into the message text.
        /// </summary>
        public TordadexFileNotFoundException( String message, String fileName ) : base( message, fileName ) { }
    }
}
