/*
 * Gives the archive an I/O exception type with the standard four constructors, each passing its
 * arguments to the base without change.
 */
using System;

using Tordadex.IO;
using Tordadex;

namespace Tordadex.StreamArchive
{
    /// <summary>
    /// Archive I/O error. It derives from TordadexIOException and carries the archive's marker
    /// interfaces.
    /// </summary>
    [Serializable()]
    public class StreamArchiveIOException : TordadexIOException, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        /// <summary>
        /// Rebuilds the exception from SerializationInfo; [Serializable] exceptions need this
        /// constructor to round-trip.
        /// </summary>
        protected StreamArchiveIOException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }

        public StreamArchiveIOException()
            : base()
        {
        }

        public StreamArchiveIOException(string message) 
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying cause as InnerException.
        /// </summary>
        public StreamArchiveIOException(string message, Exception innerException)
            : base(message,innerException)
        {
        }
        #endregion
    }
}
