// Stand-in for the app's web service at Global.URL.SiteURL (devices, currency rates, SMS bug reports,
// receipts). It listens on 127.0.0.1 only; the app reaches it through the HTTP proxy setting, so the
// paths are the ones RequestManager asks for. Requests and replies use the app's own wire encoding
// (SolleZa.Models.BaseModel, the UNIQ-Authenticate header) and snake_case JSON.
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolleZa.Common;
using SolleZa.Models;

namespace SolleZa.Server
{
    public class SiteServer
    {
        const string AuthHeader = "UNIQ-Authenticate";

        static readonly JsonSerializerSettings SnakeCase = new JsonSerializerSettings { ContractResolver = new SnakeCaseContractResolver() };

        static readonly JsonSerializer SnakeCaseSerializer = JsonSerializer.Create(SnakeCase);

        readonly object _lock = new object();
        readonly string ratesFile;
        readonly string dataFolder;

        public List<Device> Devices { get; } = new List<Device>();

        public List<SmsBugReport> SmsBugReports { get; } = new List<SmsBugReport>();

        public int CurrencyRequests { get; private set; }

        public SiteServer(string ratesFile, string dataFolder)
        {
            this.ratesFile = ratesFile;
            this.dataFolder = dataFolder;
            if (dataFolder != null)
            {
                Directory.CreateDirectory(dataFolder);
                Devices.AddRange(Load<Device>("devices.json"));
                SmsBugReports.AddRange(Load<SmsBugReport>("sms_bug_reports.json"));
            }
        }

        public static async Task Main(string[] args)
        {
            string Arg(string name, string fallback)
            {
                var i = Array.IndexOf(args, name);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
            }

            var app = new SiteServer(Arg("--rates", "rates.json"), Arg("--data", null)).Build(int.Parse(Arg("--port", "5080")));
            await app.RunAsync();
        }

        public WebApplication Build(int port)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            var app = builder.Build();

            app.MapPost("/common/api/devices", async context =>
            {
                var device = JsonConvert.DeserializeObject<Device>(await ReadRequest(context), SnakeCase);
                lock (_lock)
                {
                    device.Id = Devices.Count == 0 ? 1 : Devices.Max(d => d.Id) + 1;
                    Devices.Add(device);
                    Save("devices.json", Devices);
                }
                Console.WriteLine("device registered: " + device.Id + " " + device.Uid);
                await Reply(context, new JObject { ["device"] = JObject.FromObject(device, SnakeCaseSerializer) });
            });

            app.MapGet("/api/currency", async context =>
            {
                // Rates file: {"USDKRW": 1300, "USDJPY": 150, ...}, units of the target per dollar.
                var rates = JsonConvert.DeserializeObject<Dictionary<string, double>>(File.ReadAllText(ratesFile));
                CurrencyRequests++;
                Console.WriteLine("currency rates asked: " + rates.Count);
                var list = rates.Select(r => new CurrencyRate { Id = r.Key, Rate = r.Value });
                await Reply(context, new JObject { ["currency_rates"] = JArray.FromObject(list, SnakeCaseSerializer) });
            });

            app.MapPost("/calculator/api/sms_bug_reports", async context =>
            {
                var report = JsonConvert.DeserializeObject<SmsBugReport>(await ReadRequest(context), SnakeCase);
                lock (_lock)
                {
                    report.Id = SmsBugReports.Count + 1;
                    SmsBugReports.Add(report);
                    Save("sms_bug_reports.json", SmsBugReports);
                }
                Console.WriteLine("sms bug report " + report.Id + " from device " + report.DeviceId + ": " + report.Sms);
                await Reply(context, new JObject { ["sms_bug_report"] = JObject.FromObject(report, SnakeCaseSerializer) });
            });

            // Billing: no purchase is ever verified, so every receipt is refused as unpaid.
            app.MapPost("/calculator/api/{kind}_receipts", async (HttpContext context, string kind) =>
            {
                await ReadRequest(context);
                Console.WriteLine(kind + " receipt refused: unpaid");
                context.Response.StatusCode = 402;
                await Reply(context, new JObject { ["error"] = "unpaid" });
            });

            return app;
        }

        static async Task<string> ReadRequest(HttpContext context)
        {
            var body = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();
            var json = BaseModel.Decrypt(body, context.Request.Headers[AuthHeader]);
            if (json == null)
            {
                throw new BadHttpRequestException("request not signed");
            }
            return json;
        }

        static Task Reply(HttpContext context, JObject reply)
        {
            var body = BaseModel.Encrypt(reply.ToString(Formatting.None), out var authValue);
            context.Response.Headers[AuthHeader] = authValue;
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(body);
        }

        IEnumerable<T> Load<T>(string name)
        {
            var path = Path.Combine(dataFolder, name);
            return File.Exists(path) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path), SnakeCase) : new List<T>();
        }

        void Save<T>(string name, List<T> items)
        {
            if (dataFolder != null)
            {
                File.WriteAllText(Path.Combine(dataFolder, name), JsonConvert.SerializeObject(items, Formatting.Indented, SnakeCase));
            }
        }
    }
}
