/*
 * Sends each analytics message as a synchronous form-encoded HTTP POST. The message builds its own
 * URL and body, using this manager to supply the base URL and game name. Any exception is logged
 * rather than rethrown.
 */
using Logging;
using analytics;
using System.IO;
using System.Net;
using System;
using System.Text;

namespace Soldedex.analytics {
  public class ServerAnalyticsManager : IAnalyticsManager {
    string analyticsURL;

    string _game = "";
    public ServerAnalyticsManager(string analyticsURL, string game) {
      this.analyticsURL = analyticsURL;
      _game = game;
    }

    /// <summary>
    /// Blocks the caller until the server answers. The response body is read to the end and
    /// discarded. A network or server error never reaches the caller because it is caught below.
    /// </summary>
    public void logAnalyticsMessage(IAnalyticsMessage msg) {
      try {
        var httpWebRequest = WebRequest.Create(msg.url(this));
        httpWebRequest.Method = "POST";
        httpWebRequest.ContentType = "application/x-www-form-urlencoded";

        byte[] data = Encoding.UTF8.GetBytes(msg.body(this));
        httpWebRequest.ContentLength = data.Length;
        using (var stream = httpWebRequest.GetRequestStream()) {
          stream.Write(data, 0, data.Length);
        }
        var httpResponse = httpWebRequest.GetResponse();
        using (var streamReader = new StreamReader(httpResponse.GetResponseStream())) {
          streamReader.ReadToEnd();
        }
      }
      catch (Exception e) {
        Debug.LogError("We caught an exception when attempting to write out ServerAnalyticsManager " + e);
      }

    }

    public bool Enabled() {
      return true;
    }

    public string URL() {
      return analyticsURL;
    }

    public string game() {
      return _game;
    }
  }
}
