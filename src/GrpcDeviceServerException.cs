using Grpc.Core;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;
using System;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Describes the class <see cref="GrpcDeviceServerException"/>
    /// </summary>
    public class GrpcDeviceServerException
        : UserVisibleException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GrpcDeviceServerException"/> class.
        /// </summary>
        public GrpcDeviceServerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrpcDeviceServerException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public GrpcDeviceServerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrpcDeviceServerException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public GrpcDeviceServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Throws an instance of <see cref="GrpcDeviceServerException"/> when the <see cref="GrpcDeviceServerInfo"/>'s <see cref="GrpcDeviceServerInfo.StatusCode"/> is not <see cref="StatusCode.OK"/>
        /// </summary>
        /// <param name="serverInfo">The instance of <see cref="GrpcDeviceServerInfo"/></param>
        public static void ThrowOnError([NotNull] GrpcDeviceServerInfo serverInfo)
        {
            // The exception is raised only when the status is not OK, so a successful server info
            // passes through without effect.
            if (serverInfo.StatusCode != StatusCode.OK)
            {
                string message = string.Format(Strings.GrpcExceptionFromStatusCodeMessage, serverInfo.StatusCode);

                // The server's own detail text is added after a blank line, and only when it is
                // present.
                if (!string.IsNullOrEmpty(serverInfo.StatusMessage))
                {
                    message += Environment.NewLine + Environment.NewLine + serverInfo.StatusMessage;
                }

                throw new GrpcDeviceServerException(message);
            }
        }
    }
}
