namespace EnterpriseDT.Net.FtpServer.Http
{

    /// <summary>
    /// This extension handles all requests from a web app (<see cref="SiteWebAppRow"/>).
    /// </summary>
    /// <remarks>
    /// <para>To handle a request in this extension, you can either extend this class and use one of
    /// the virtual methods for extension, or you can create your own extension. 
    /// The easiest way to create an own extension is to implement the
    /// <see cref="EnterpriseDT.Net.FtpServer.Http.IHttpRequestHandler"/> interface. </para>
    /// <para>If you create your own extension, you need to register your extension in the
    /// Configuration Wizard. In the Web Apps dialog, select "File Server" as Web App type, and 
    /// enter "/api/..." as path. Then select your extension in the dropdown box. </para>
    /// <para>The extension path will be preserved and passed to the web app handler.
    /// For instance, if the web app is registered with path "/FileServer/data1/", and
    /// the request is "/FileServer/data1/img1.png", the path is stripped and "/img1.png"
    /// will be sent to the handler of this web app.</para>
    /// </remarks>
    /// <example>
    /// <para>This sample shows how to add a custom response header when responding to GET requests for .html
    /// files.</para>
    /// <code>
    /// public class MyExtension : EnterpriseDT.Net.FtpServer.Http.WebAppExtension  
    /// {                                                                              
    ///     public override void Process(EnterpriseDT.Net.FtpServer.Http.WebAppRequest request, 
    ///                         EnterpriseDT.Net.FtpServer.Http.WebAppResponse response)
    ///     {                                                                                
    ///         if (request.Method == "GET" && 
    ///                  request.Uri.AbsolutePath.ToLower().EndsWith(".html"))
    ///         {           
    ///             // Add a custom server header for all DEV responses. Used 
    ///             // later in the method.                                                                    request.Method == "GET" && 
    ///             response.Headers["X-WebApp"] = "Revision-DEV";                    
    ///         }                 
    ///         // Let base class handle the request.                                                       
    ///         base.Process(request, response);   
    ///     }     
    /// }
    /// </code>
    /// </example>
    public class FileServerExtension : WebAppExtension
    {
    }
}
