/*
 * Defines the library's custom exception types, each marked [Serializable] and derived directly
 * from Exception, each offering only some of the usual message and inner-exception constructors.
 */
using System;

namespace BraroNix.Exceptions
{
    [Serializable]
    public class DatabaseFailedUpgradeException : Exception
    {
        public DatabaseFailedUpgradeException()
        {
        }

        public DatabaseFailedUpgradeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Has only the message constructor, so every throw must supply text; there is no parameterless
    /// form.
    /// </summary>
    [Serializable]
    public class NotInitializedException : Exception
    {
        public NotInitializedException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    public class DebuggerException : Exception
    {
        public DebuggerException()
        {
        }

        public DebuggerException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    public class HardwareValueStorageException : Exception
    {
        public HardwareValueStorageException()
        { }

        public HardwareValueStorageException(string message)
            : base(message)
        { }

        /// <summary>
        /// The only type here that can wrap an inner exception, which keeps the original failure's
        /// type and stack trace on InnerException.
        /// </summary>
        public HardwareValueStorageException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }

    [Serializable]
    public class NotificationSendException : Exception
    {
        public NotificationSendException()
        { }

        public NotificationSendException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// With no access modifier this type is internal to its assembly. It has no message
    /// constructor, so its Message is the default text from Exception.
    /// </summary>
    [Serializable]
    class RemoteConfigException : Exception
    {
        public RemoteConfigException() { }
    }

    [Serializable]
    public class SqlCipherDecryptionException : Exception
    {
        public SqlCipherDecryptionException()
        {
        }

        public SqlCipherDecryptionException(string message)
            : base(message)
        {
        }
    }
}
