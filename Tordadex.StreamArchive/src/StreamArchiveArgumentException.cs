/*
 * An argument error for the archive library that ArgumentException handlers catch and that code
 * can also test for IStreamArchiveException or ITordadexException.
 */
using System;

using Tordadex;

namespace Tordadex.StreamArchive
{
    [Serializable()]
    public class StreamArchiveArgumentException : System.ArgumentException, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        /// <summary>
        /// Serialization constructor that [Serializable] needs to rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected StreamArchiveArgumentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public StreamArchiveArgumentException()
            : base()
        {
        }

        public StreamArchiveArgumentException(string message)
            : base(message)
        {
        }

        public StreamArchiveArgumentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }
}
