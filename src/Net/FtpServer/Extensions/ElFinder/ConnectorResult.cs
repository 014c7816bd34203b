namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder {
  /// <summary>
  /// Result received by processing of a web request.
  /// </summary>
  public class ConnectorResult {

    private string downloadFilePath;
    private string uploadFilePath;
    private object data;

    /// <summary>
    /// Constructs a <c>ConnectorResult</c> with data.
    /// </summary>
    /// <param name="data"></param>
    public ConnectorResult(object data) {
      this.data = data;
    }

    /// <summary>
    /// Gets path of downloaded file.
    /// </summary>
    public string DownloadFilePath {
      get { return downloadFilePath; }
      set { this.downloadFilePath = value; }
    }

    /// <summary>
    /// Gets path of uploaded file.
    /// </summary>
    public string UploadFilePath {
      get { return uploadFilePath; }
      set { this.uploadFilePath = value; }
    }

    /// <summary>
    /// Gets data received as a result of the command executed via the API.
    /// </summary>
    public object Data {
      get { return this.data; }
    }
  }
}
