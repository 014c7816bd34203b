using System.Collections.Generic;

using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder.Response {
  /// <summary>
  /// The reply of commands that add entries (upload): the added entries.
  /// </summary>
  public class AddResponse {
    private List<JsonObject> added = new List<JsonObject>();

    /// <summary>The elFinder descriptions of the added entries.</summary>
    [JsonField("added")]
    public List<JsonObject> Added {
      get { return added; }
    }
  }
}
