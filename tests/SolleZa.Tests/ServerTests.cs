using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using SolleZa.Common;
using SolleZa.Models;
using SolleZa.Server;
using Xunit;

namespace SolleZa.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// Starts the server stand-in on a free loopback port and points the app's HTTP at it.
        /// </summary>
        public static async Task<(SiteServer, IAsyncDisposable)> StartServer(string rates)
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var ratesFile = Path.Combine(folder, "rates.json");
            File.WriteAllText(ratesFile, rates);
            // Port 0 makes the OS choose a free port. The listener is stopped so the server can
            // bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var server = new SiteServer(ratesFile, folder);
            var app = server.Build(port);
            await app.StartAsync();
            // DefaultProxy is process-wide and is not reset on disposal, so later requests still
            // go to this port after the server stops.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            return (server, app);
        }

        [Fact]
        public async Task RequestManagerTalksToTheServerInTheWireEncoding()
        {
            SharedTestHost.Init();
            var (server, app) = await StartServer("{\"USDKRW\": 1300, \"USDJPY\": 150}");
            await using (app)
            {
                var device = await RequestManager.Instance.RegisterDevice(new Device { Uid = "phone-1", DeviceType = "aos" });
                // Each call gets a new data folder, so the first device and the first report both
                // get id 1.
                Assert.Equal(1, device.Id);
                Assert.Equal(1, Global.Device.Id);
                Assert.Equal("phone-1", server.Devices[0].Uid);

                var rates = await RequestManager.Instance.GetCurrencyRates();
                Assert.Equal(1300, rates.Find(r => r.Id == "USDKRW").Rate);

                var report = await RequestManager.Instance.SendSmsBugReport(new SmsBugReport { DeviceId = 1, Sms = "xx,xxx원" });
                Assert.Equal(1, report.Id);
                Assert.Equal("xx,xxx원", server.SmsBugReports[0].Sms);

                Assert.Null(await RequestManager.Instance.SendReceipt(new AosReceipt { ProductId = Global.IAP_Remove_AD_4900 }));
            }
        }
    }
}
