using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using analytics;
using Soldedex.analytics;
using Xunit;

namespace Soldedex.Tests {
    [Collection("console")]
    public class AnalyticsTests {
        class Message : IAnalyticsMessage {
            public readonly Dictionary<string, object> data = new Dictionary<string, object> { ["event"] = "match end" };
            public string url(IAnalyticsManager manager) => manager.URL() + "/" + manager.game();
            public string body(IAnalyticsManager manager) => string.Join("&", data.Select(kv => kv.Key + "=" + Uri.EscapeDataString(kv.Value.ToString())));
        }

        static int FreePort() {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        [Fact]
        public async Task MessagesArePostedFormEncodedAndServerFailuresAreLogged() {
            var port = FreePort();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var received = Task.Run(() => {
                var context = server.GetContext();
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.Close();
                return (context.Request.HttpMethod, context.Request.ContentType, context.Request.Url.AbsolutePath, body);
            });
            var h = new Harness();
            h.Match.matchInitData.deviceUniqueIdentifier = "device-1";
            var message = new Message();
            h.Match.AddDeviceIDForAnalyticsIfOfflineMatch(message.data);
            new ServerAnalyticsManager($"http://127.0.0.1:{port}", "cards").logAnalyticsMessage(message);
            Assert.Equal(("POST", "application/x-www-form-urlencoded", "/cards", "event=match%20end&device_id=device-1"), await received);
            server.Stop();

            var online = new Message();
            new Harness().Match.AddDeviceIDForAnalyticsIfOfflineMatch(online.data);
            Assert.Equal(new[] { "event" }, online.data.Keys);

            var log = new StringWriter();
            var stderr = Console.Error;
            Console.SetError(log);
            try {
                new ServerAnalyticsManager($"http://127.0.0.1:{FreePort()}", "cards").logAnalyticsMessage(message);
            } finally {
                Console.SetError(stderr);
            }
            Assert.Contains("ServerAnalyticsManager", log.ToString());
        }
    }
}
