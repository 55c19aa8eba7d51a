/*
 * Exception carrying a message and a settable HTTP status code, which defaults to zero.
 */
using System.Net;

namespace SyreRa.Core.Entities.Exceptions;

public class CustomHttpException(string errorMessage)
    : Exception(errorMessage)
{
    public HttpStatusCode StatusCode { get; set; }
}
