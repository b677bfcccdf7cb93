/*
 * Defines four archive exceptions, each implementing IStreamArchiveException and
 * ITordadexException and forwarding every constructor unchanged to its base. The not-found pair
 * inherit from the Tordadex file and directory not-found types, while the internal and unsupported
 * errors derive straight from Exception.
 */
using System;
using Tordadex.IO;
using Tordadex;

namespace Tordadex.StreamArchive
{
    /// <summary>
    /// Missing-file error. It derives from TordadexFileNotFoundException, so a handler for that
    /// type also catches it.
    /// </summary>
    [Serializable()]
    public class StreamArchiveFileNotFoundException : TordadexFileNotFoundException, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        /// <summary>
        /// Restores the exception during deserialization; a serializable derived type must keep
        /// this signature.
        /// </summary>
        protected StreamArchiveFileNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }

        public StreamArchiveFileNotFoundException()
            : base()
        {
        }

        public StreamArchiveFileNotFoundException(string message) 
            : base(message)
        {
        }

        public StreamArchiveFileNotFoundException(string message, Exception innerException)
            : base(message,innerException)
        {
        }

        /// <summary>
        /// Hands fileName to the base together with the message, so the missing path travels
        /// separately from the text.
        /// </summary>
        public StreamArchiveFileNotFoundException(string message, string fileName)
            : base(message, fileName)
        {
        }
        #endregion
    }

    /// <summary>
    /// Missing-directory error. It derives from TordadexDirectoryNotFoundException, so a handler
    /// for that type also catches it.
    /// </summary>
    [Serializable()]
    public class StreamArchiveDirectoryNotFoundException : TordadexDirectoryNotFoundException, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        /// <summary>
        /// Deserialization constructor, with the same role as in the file not-found type.
        /// </summary>
        protected StreamArchiveDirectoryNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }

        public StreamArchiveDirectoryNotFoundException()
            : base()
        {
        }

        public StreamArchiveDirectoryNotFoundException(string message) 
            : base(message)
        {
        }

        public StreamArchiveDirectoryNotFoundException(string message, Exception innerException)
            : base(message,innerException)
        {
        }

        /// <summary>
        /// Same as the file overload, but the name passed on is the missing directory's.
        /// </summary>
        public StreamArchiveDirectoryNotFoundException(string message, string dirName)
            : base(message, dirName)
        {
        }
        #endregion
    }

    /// <summary>
    /// Derives directly from Exception, so handlers for ArgumentException or IOException types do
    /// not catch it; catch this type or Exception, or filter on its marker interfaces.
    /// </summary>
    [Serializable()]
    public class StreamArchiveInternalException : Exception, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        protected StreamArchiveInternalException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }

        /// <summary>
        /// The no-message form leaves Message at the default text of Exception.
        /// </summary>
        public StreamArchiveInternalException()
            : base()
        {
        }

        public StreamArchiveInternalException(string message) 
            : base(message)
        {
        }

        public StreamArchiveInternalException(string message, Exception innerException)
            : base(message,innerException)
        {
        }
        #endregion
    }

    /// <summary>
    /// Like the internal error, it shares only Exception as a base with the other archive
    /// exceptions, so a handler can separate it from argument and I/O failures by type.
    /// </summary>
    [Serializable()]
    public class StreamArchiveUnSupportedException : Exception, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        protected StreamArchiveUnSupportedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }

        public StreamArchiveUnSupportedException()
            : base()
        {
        }

        public StreamArchiveUnSupportedException(string message) 
            : base(message)
        {
        }

        public StreamArchiveUnSupportedException(string message, Exception innerException)
            : base(message,innerException)
        {
        }
        #endregion
    }


}
