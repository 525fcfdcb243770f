using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Plugin.App;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    /// <summary>
    /// The plug-in started by its start class in the in-memory front, against the stand-in
    /// service; the config, where given, is written to atol_config.json first.
    /// </summary>
    internal sealed class Setup : IDisposable
    {
        public readonly InMemoryFront Front;
        public readonly AtolServer.AtolServer Server;
        public readonly AtolPlugin Plugin;
        /// <summary>
        /// A fresh temporary folder per Setup keeps one test's atol_config.json out of the next
        /// test.
        /// </summary>
        public readonly string ConfigsDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public Setup(string configJson = null)
        {
            // Binding to port 0 makes the system pick a free loopback port. The listener is then
            // stopped so the server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new AtolServer.AtolServer(port, "user", "secret", "group1");
            Server.Start();
            Environment.SetEnvironmentVariable("ATOL_URL", $"http://127.0.0.1:{port}/");
            if (configJson != null)
                File.WriteAllText(Path.Combine(ConfigsDirectory, "atol_config.json"), configJson);
            Front = new InMemoryFront(ConfigsDirectory, TextWriter.Null);
            Plugin = new AtolPlugin(Front, Front, Front);
        }

        /// <summary>
        /// The anonymous object's property names become the JSON keys. Login, password and group
        /// match the server started above.
        /// </summary>
        public static string Config(bool enabled = true) => JsonConvert.SerializeObject(new
        {
            company_name = "ООО Ромашка", inn = "7700000000", address = "Москва", group_code = "group1", login = "user", pwd = "secret", sno = "usn_income",
            email = "shop@example.com", IsEnabled = enabled, ActivePaymentTypes = new[] { "Наличные" }, FFDVersion = "Ffd12", agent_type = "paying_agent",
        });

        /// <summary>
        /// The payment kind is Cash whatever name is passed, so a card order differs only in its
        /// name.
        /// </summary>
        public static Order Order(string payment = "Наличные") => new Order
        {
            Items = { new OrderItem { Name = "Капучино", MeasuringUnit = "шт", Amount = 2, Price = 60, Sum = 120, VatPercent = 20 } },
            Payments = { new PaymentItem { Type = new PaymentTypeInfo { Name = payment, Kind = PaymentTypeKind.Cash }, Sum = 120 } },
        };

        public static void WaitFor(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(15)));

        public bool HasShown(string text)
        {
            // This takes the same lock InMemoryFront.Show takes, because the plug-in adds lines
            // from other threads while tests poll.
            lock (Front.Shown)
                return Front.Shown.Exists(line => line.Contains(text));
        }

        public void Dispose()
        {
            // The plug-in is disposed before the server, so its buttons and subscriptions are
            // removed before the service goes away.
            Plugin.Dispose();
            Server.Dispose();
        }
    }
}
