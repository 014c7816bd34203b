using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO;
using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder.Helpers {
  /// <summary>
  /// Builds the connector's standard replies.
  /// </summary>
  public static class ConnectorHelper {
    /// <summary>The elFinder API version the connector speaks.</summary>
    public const string ApiVersion = "2.1";

    /// <summary>
    /// The init data without a current folder: the API version and no entries.
    /// </summary>
    public static ConnectorResult CreateOpenDataWithoutCwd() {
      JsonObject data = new JsonObject();
      data["api"] = ApiVersion;
      data["files"] = new JsonArray();
      data["uplMaxSize"] = "0";
      return new ConnectorResult(data);
    }

    /// <summary>The error of a command missing an argument ("errCmdParams" with the argument's name).</summary>
    public static ConnectorResult CreateMissingArgumentData(string name) {
      return new ConnectorResult(new ComplexError(new string[] { "errCmdParams", name }));
    }

    /// <summary>The generic error.</summary>
    public static ConnectorResult CreateErrorData() {
      return CreateErrorData("error");
    }

    /// <summary>An error given by its elFinder error key.</summary>
    public static ConnectorResult CreateErrorData(string error) {
      return new ConnectorResult(new ErrorList(error));
    }

    /// <summary>An error given by its elFinder error key and the path or text it concerns.</summary>
    public static ConnectorResult CreateErrorData(string error, string detail) {
      return new ConnectorResult(new ComplexError(new string[] { error, detail }));
    }
  }
}
