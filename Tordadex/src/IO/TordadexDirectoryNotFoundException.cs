/*
 * Raises a DirectoryNotFoundException that can also be caught through ITordadexIOException, with
 * the base constructors plus one that appends a directory name.
 */
using System;
using System.Runtime.InteropServices;

namespace Tordadex.IO
{
    /// <summary>
    /// Directory-not-found exception that also carries ITordadexIOException for group handling.
    /// </summary>
    [Guid( "41C4AF10-6385-4FBE-A10B-8DF16E9E8038" )]
    [Serializable]
    public class TordadexDirectoryNotFoundException : System.IO.DirectoryNotFoundException, Tordadex.ITordadexIOException
    {
        /// <summary>
        /// Used when an instance is deserialized.
        /// </summary>
        protected TordadexDirectoryNotFoundException( System.Runtime.Serialization.SerializationInfo info,
                                                         System.Runtime.Serialization.StreamingContext context ) :
            base( info, context )
        { }
        public TordadexDirectoryNotFoundException() : base() { }
        public TordadexDirectoryNotFoundException( String message ) : base( message ) { }
        public TordadexDirectoryNotFoundException( String message, Exception innerException ) : base( message, innerException ) { }
        /// <summary>
        /// Joins message and dirName with a newline: "Not found" and "C:\data" give "Not
        /// found\nC:\data". The name exists only inside Message.
        /// </summary>
        public TordadexDirectoryNotFoundException( String message, String dirName ) : base( message + "\n" + dirName ) { }
    }
}
