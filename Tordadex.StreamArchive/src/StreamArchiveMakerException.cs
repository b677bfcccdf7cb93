/*
 * An archive-maker error that derives from ArgumentException rather than an I/O or general
 * Exception type, so ArgumentException handlers catch it along with
 * StreamArchiveArgumentException.
 */
using System;

using Tordadex;

namespace Tordadex.StreamArchive
{
    [Serializable()]
    public class StreamArchiveMakerException : System.ArgumentException, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        /// <summary>
        /// Deserialization constructor required for [Serializable].
        /// </summary>
        protected StreamArchiveMakerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }

        public StreamArchiveMakerException()
            : base()
        {
        }

        public StreamArchiveMakerException(string message) 
            : base(message)
        {
        }

        /// <summary>
        /// Wraps the underlying cause as InnerException.
        /// </summary>
        public StreamArchiveMakerException(string message, Exception innerException)
            : base(message,innerException)
        {
        }
        #endregion
    }
}
