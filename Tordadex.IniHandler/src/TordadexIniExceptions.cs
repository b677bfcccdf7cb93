/*
 * Defines the INI handler's exception types, each tagged with the ITordadexException and
 * ITordadexIniException marker interfaces, so all of them can be caught through those interfaces.
 * _loadFrom throws TordadexIniHandlerReadException for malformed headers and key lines.
 */
using System;
using System.Runtime.Serialization;

namespace Tordadex.IniHandler
{
    /// <summary>
    /// Also carries ITordadexCriticalException, unlike the other three types.
    /// </summary>
    [Serializable]
    public class TordadexIniHandlerNotImplementedException : NotImplementedException, ITordadexException, ITordadexIniException, ITordadexCriticalException
    {
        /// <summary>
        /// The protected serialization constructors let the runtime rebuild each [Serializable]
        /// exception from SerializationInfo, as the ISerializable pattern requires.
        /// </summary>
        protected TordadexIniHandlerNotImplementedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public TordadexIniHandlerNotImplementedException() : base() { }
        public TordadexIniHandlerNotImplementedException(string message) : base(message) { }
        public TordadexIniHandlerNotImplementedException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class TordadexIniHandlerException : Exception, ITordadexException, ITordadexIniException
    {
        protected TordadexIniHandlerException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public TordadexIniHandlerException() : base() { }
        public TordadexIniHandlerException(string message) : base(message) { }
        public TordadexIniHandlerException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class TordadexIniHandlerReadException : Exception, ITordadexException, ITordadexIniException
    {
        protected TordadexIniHandlerReadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public TordadexIniHandlerReadException() : base() { }
        public TordadexIniHandlerReadException(string message) : base(message) { }
        public TordadexIniHandlerReadException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Derives from the IO library's file-not-found exception rather than from Exception, so
    /// handlers for that type catch it too.
    /// </summary>
    [Serializable]
    public class TordadexIniHandlerFileNotFoundException : Tordadex.IO.TordadexFileNotFoundException, ITordadexException, ITordadexIniException
    {
        protected TordadexIniHandlerFileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public TordadexIniHandlerFileNotFoundException() : base() { }
        public TordadexIniHandlerFileNotFoundException(string message) : base(message) { }
        public TordadexIniHandlerFileNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
