/*
 * Exception with only a message, a separate type that callers can catch alone.
 */
namespace SyreRa.Core.Entities.Exceptions;

public class OfflineException(string errorMessage)
    : Exception(errorMessage);
