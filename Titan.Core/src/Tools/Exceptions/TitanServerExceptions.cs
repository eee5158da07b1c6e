/*
 * Exception types that service code throws and Extensions.GetFromApi turns into screens or alerts.
 * TitanServerException keeps the server's error DTO alongside the message.
 */
using System;
using Titan.DTO;

namespace Titan.Core.Tools.Exceptions
{
    public class AppOutOfDateException : Exception {}
    public class MaintenanceException : Exception { public MaintenanceResponseModel MaintenanceDetails { get; set; } }
    public class NoInternetConnectionException : Exception {}
    public class TitanServerException : Exception
    {
        /// <summary>
        /// The server's error payload, kept so handlers can read details beyond Message.
        /// </summary>
        public readonly TitanServerExceptionDto TitanServerExceptionDto;

        public TitanServerException(TitanServerExceptionDto exception, string message, Exception innerException) : base(
            message, innerException)
        {
            TitanServerExceptionDto = exception;
        }
    }
}
