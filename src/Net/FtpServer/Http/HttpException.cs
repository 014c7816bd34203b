using System;
using System.Net;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// Exception thrown to the server when an HTTP request cannot
    /// be handled. The Http Server can also ask the request handler 
    /// to produce the HTML response which will be sent back to the 
    /// client. 
    /// </summary>
    public class HttpException : Exception
    {
        /// <summary>
        /// The status code is fixed at construction and never changes. The derived classes below
        /// each pin it to one value (400, 401, 403, 404, 410 or 500), so callers choose an
        /// exception type instead of passing a code.
        /// </summary>
        private readonly HttpStatusCode statusCode;

        /// <summary>
        /// Construct with HTTP status code and message
        /// </summary>
        /// <param name="code">HTTP status code as in http://www.w3.org/Protocols/rfc2616/rfc2616-sec10.html</param>
        /// <param name="message"></param>
        public HttpException(HttpStatusCode code, string message) : base(message)
        {
            // The message is passed to Exception unchanged. No default text is supplied here,
            // unlike the parameterless constructors of some derived classes.
            statusCode = code;
        }

        /// <summary>
        /// Constructor with HTTP status code, message and an inner exception
        /// </summary>
        /// <param name="code">HTTP status code as in http://www.w3.org/Protocols/rfc2616/rfc2616-sec10.html</param>
        /// <param name="message"></param>
        /// <param name="inner">Inner exception (optional)</param>
        public HttpException(HttpStatusCode code, string message, Exception inner) : base(message, inner)
        {
            // Same as the two-argument form, but keeps the cause in InnerException.
            statusCode = code;
        }

        /// <summary>
        /// The HTTP status code to be sent in the response
        /// </summary>
        public HttpStatusCode HttpStatusCode
        {
            // The base constructors accept any HttpStatusCode value, including non-error codes;
            // only the derived classes restrict it.
            get
            {
                return statusCode;
            }
        }
    }


    /// <summary>
    /// 400 - Bad Request: a generic error
    /// </summary>
    public class BadRequestException : HttpException
    {
        /// <summary>
        /// Construct with error message
        /// </summary>
        /// <param name="errMsg"></param>
        public BadRequestException(string errMsg)
            : base(HttpStatusCode.BadRequest, errMsg)
        {
        }
        /// <summary>
        /// Construct with error message and inner exception
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="inner"></param>
        public BadRequestException(string errMsg, Exception inner)
            : base(HttpStatusCode.BadRequest, errMsg, inner)
        {
        }
    }

    /// <summary>
    /// 403 - Forbidden
    /// </summary>
    public class ForbiddenException : HttpException
    {
        /// <summary>
        /// This is the only constructor of ForbiddenException, so an inner exception argument must
        /// always be given. Null is passed on to Exception, which accepts it.
        /// </summary>
        public ForbiddenException(string errorMsg, Exception innerException)
            : base(HttpStatusCode.Forbidden, errorMsg, innerException)
        {
        }
    }

    /// <summary>
    /// 500 - Internal Server Error
    /// </summary>
    public class InternalServerException : HttpException {
        /// <summary>
        /// Default constructor
        /// </summary>
        public InternalServerException() : base(HttpStatusCode.InternalServerError, "The server encountered an unexpected condition " +
                                                                 "which prevented it from fulfilling the request.") {
        }
        /// <summary>
        /// Constructor taking a custom message
        /// </summary>
        /// <param name="message"></param>
        public InternalServerException(string message) : base(HttpStatusCode.InternalServerError, message)
        {}
        /// <summary>
        /// Constructor taking a custom message and an inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public InternalServerException(string message, Exception inner) : base(HttpStatusCode.InternalServerError, message, inner)
        {}
    }

    /// <summary>
    /// 404 - Not Found
    /// </summary>
    public class NotFoundException : HttpException
    {
        /// <summary>
        /// Constructor with inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public NotFoundException(string message, Exception inner)
            : base(HttpStatusCode.NotFound, message, inner)
        {}

        /// <summary>
        /// Constructor with message
        /// </summary>
        /// <param name="message"></param>
        public NotFoundException(string message)
            : base(HttpStatusCode.NotFound, message)
        {}
    }
	
	/// <summary>
    /// 401 - Unauthorized
    /// </summary>
    public class UnauthorizedException : HttpException 
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public UnauthorizedException() : base(HttpStatusCode.Unauthorized,
                "The request requires user authentication.")
        {}

        /// <summary>
        /// Constructor with inner exception
        /// </summary>
        /// <param name="message">Custom message</param>
        /// <param name="inner">Inner exception</param>
        public UnauthorizedException(string message, Exception inner) : base(HttpStatusCode.Unauthorized, message, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Custom message</param>
        public UnauthorizedException(string message) : base(HttpStatusCode.Unauthorized, message)
        {
        }
    }
	
	/// <summary>
    /// 410 - Gone
    /// </summary>
    public class GoneException : HttpException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public GoneException()
            : base(HttpStatusCode.Gone,
                "The requested resource is no longer available.")
        {}

        /// <summary>
        /// Constructor with inner exception
        /// </summary>
        /// <param name="message">Custom message</param>
        /// <param name="inner">Inner exception</param>
        public GoneException(string message, Exception inner) : base(HttpStatusCode.Gone, message, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Custom message</param>
        public GoneException(string message) : base(HttpStatusCode.Gone, message)
        {
        }
    }
}
