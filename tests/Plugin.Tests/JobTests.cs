using System;
using System.IO;
using System.Linq;
using AtolRestClient.Common.Models;
using Newtonsoft.Json.Linq;
using Plugin.App;
using Plugin.App.Extensions;
using Plugin.App.Helpers;
using Plugin.App.UI.Models;
using Resto.Front.Api;
using Xunit;

namespace Plugin.Tests
{
    public class JobTests
    {
        /// <summary>
        /// The check uuid is not yet set when CloseOrder returns, so this polls for up to 15
        /// seconds until the order carries one. It then returns the JSON request the server
        /// recorded under that uuid.
        /// </summary>
        private static JObject CloseAndWaitForReceipt(Setup setup, Order order)
        {
            setup.Front.CloseOrder(order);
            Setup.WaitFor(() => order.GetCheckUuid() != null);
            return setup.Server.Receipts[order.GetCheckUuid()].Request;
        }

        [Fact]
        public void Start_WithoutConfigFile_RegistersButtonsDisabled_AndDisposeRemovesThem()
        {
            using var setup = new Setup();
            // Buttons lists plugins-menu captions first and closed-order-screen captions second.
            // With no atol_config.json the plug-in still adds both buttons but leaves the config
            // disabled. Disposing the plug-in disposes each registration, and each one removes its
            // caption again.
            Assert.Equal(new[] { "Конфигурация Атол", "Распечатать чек" }, setup.Front.Buttons);
            Assert.False(PluginContext.Config.IsEnabled);
            setup.Plugin.Dispose();
            Assert.Empty(setup.Front.Buttons);
        }

        [Fact]
        public void ClosedOrder_IsSentAsSaleReceipt_FromOrderAndConfig()
        {
            using var setup = new Setup(Setup.Config());
            var order = Setup.Order();
            var request = CloseAndWaitForReceipt(setup, order);
            Assert.Equal(order.Id.ToString(), (string)request["external_id"]);
            // The JSON is compared as formatted text, so key order and number forms such as 60.0
            // must match. Traced from Setup.Order and Setup.Config: 2 at price 60 gives a sum and
            // total of 120, and 20 % VAT inside 120 gives 20. The unit "шт" gives measure 0. The
            // one email fills both client and company, and the config address becomes
            // payment_address. The cash payment gives type 0.
            Assert.Equal(JObject.Parse(@"{'client':{'email':'shop@example.com'},'company':{'email':'shop@example.com','sno':'usn_income','inn':'7700000000','payment_address':'Москва'},
                'items':[{'name':'Капучино','price':60.0,'quantity':2.0,'sum':120.0,'payment_method':'full_payment','payment_object':'commodity','measure':0,
                'vat':{'type':'vat20','sum':20.0},'agent_info':{'type':'paying_agent'}}],'payments':[{'type':0,'sum':120.0}],'total':120.0}").ToString(), request["receipt"].ToString());
        }

        [Fact]
        public void CancelledProcessedOrder_IsSentAsRefund()
        {
            using var setup = new Setup(Setup.Config());
            var order = Setup.Order();
            CloseAndWaitForReceipt(setup, order);
            setup.Front.CancelOrder(order);
            // The refund is only looked for after the notification shows. Its external_id is the
            // order id followed by "_refund".
            Setup.WaitFor(() => setup.HasShown("notification: Плагин Атол: Чек отмены заказа отправлен на фискализацию. Uuid "));
            Assert.Contains(setup.Server.Receipts.Values, r => (string)r.Request["external_id"] == order.Id + "_refund");
        }

        [Fact]
        public void PrintButton_PrintsFiscalReceiptWithQrCode()
        {
            using var setup = new Setup(Setup.Config());
            var order = Setup.Order();
            CloseAndWaitForReceipt(setup, order);
            setup.Front.PressClosedOrderButton("Распечатать чек", order);
            // Single also checks that exactly one document was printed. The i=1 in the QR link
            // matches ФД 1, and the host and port are those of this test's local server.
            var printed = setup.Front.Shown.Single(line => line.StartsWith("printed: "));
            Assert.Matches(@"(?s)^printed: Кассовый чек\s+ИТОГО: 120\.0\s+Сайт ФНС: www.nalog.gov.ru\s.*ФД: 1\s+QR-код чека:\s+\[QR-код: http://127.0.0.1:\d+/receipt\?fn=\d+&i=1&fp=\d+\]$", printed);
        }

        [Fact]
        public void PrintButton_ShowsPopups_WhenThereIsNoReceiptToPrint()
        {
            // The presses walk the popups in order. The card payment is not among
            // ActivePaymentTypes, so the order is never sent. SetProcessed without a uuid then
            // gives the in-progress popup, and an unknown uuid gives not-found. The stopped server
            // gives the unreachable popup.
            using var setup = new Setup(Setup.Config());
            var order = Setup.Order("Банковская карта");
            setup.Front.CloseOrder(order);
            setup.Front.PressClosedOrderButton("Распечатать чек", order);
            order.SetProcessed();
            setup.Front.PressClosedOrderButton("Распечатать чек", order);
            order.SetCheckUuid("no-such-uuid");
            setup.Front.PressClosedOrderButton("Распечатать чек", order);
            setup.Server.Dispose();
            setup.Front.PressClosedOrderButton("Распечатать чек", order);
            Assert.Equal(new[]
            {
                "popup: Нельзя распечатать чек. Чек не фискализировался в Атол.",
                "popup: Идет фискализация чека. Повторите попытку, позже",
                "popup: Чек с uuid no-such-uuid не найден",
                "popup: Сервер недоступен",
            }, setup.Front.Shown.Where(line => line.StartsWith("popup: ")));
        }

        [Fact]
        public void Register_TakesTheServiceErrorBranches()
        {
            using var setup = new Setup(Setup.Config());
            var order = Setup.Order();
            CloseAndWaitForReceipt(setup, order);
            var started = DateTime.Now;
            // Reusing the already-sent order's external_id takes the "Was added" branch, which is
            // logged as an error, and Register still returns true.
            Assert.True(RegisterCheckHelper.Register(new SellData { ExternalId = order.Id.ToString(), Receipt = new Receipt { Items = new() { new() }, Payments = new() } }, 2));
            Assert.True(setup.HasShown("log ERROR: Was added: Чек с external_id"));
            Assert.True(RegisterCheckHelper.Register(new SellData { ExternalId = "rejected", Receipt = new Receipt { Items = new() } }, 2));
            Assert.True(setup.HasShown("error message: Плагин Атол: Ошибка валидации чека"));
            // Both calls pass 2 as the second argument, yet both finish well inside 3 seconds; the
            // test reads that as no retry.
            Assert.True(DateTime.Now - started < TimeSpan.FromSeconds(3), "no retry");

            // A config with a password the server does not accept makes Register return false. It
            // also switches IsEnabled off and shows both message lines.
            PluginContext.SetConfig(new Plugin.App.Models.Config { Login = "user", Pwd = "wrong", GroupCode = "group1", IsEnabled = true });
            Assert.False(RegisterCheckHelper.Register(new SellData { ExternalId = "wrong-login" }, 1));
            Assert.False(PluginContext.Config.IsEnabled);
            Assert.True(setup.HasShown("Неверный логин или пароль\nПлагин отключен"));

            setup.Server.Dispose();
            Assert.False(RegisterCheckHelper.Register(new SellData { ExternalId = "unreachable" }, 1));
            // Once the server is stopped, the failure is reported with StatusCode 0.
            Assert.True(setup.HasShown("StatusCode: 0"));
        }

        [Fact]
        public void SettingsModel_LoadsListsAndSaves_AndThePluginWorksWithTheNewSettings()
        {
            // The config is disabled, so the closed order stays unprocessed. The editor model then
            // loads the same file.
            using var setup = new Setup(Setup.Config(enabled: false));
            var order = Setup.Order();
            setup.Front.CloseOrder(order);
            Assert.False(order.WasProcessed());
            var model = new AtolConfigEditorModel();
            // Counts: 6 taxation systems, and 8 agent entries, which are the "no agent" entry plus
            // each AgentType value (see RuleTests). Payment entries follow GetPaymentTypes order,
            // and only cash is selected from the file.
            Assert.Equal(("ООО Ромашка", 6, 8), (model.Config.CompanyName, model.SnoList.Count, model.AgentTypeList.Count));
            Assert.Equal(new[] { true, false }, model.PaymentList.Select(p => p.IsSelected));
            model.Config.IsEnabled = true;
            model.Config.Inn = "7711111111";
            model.PaymentList[1].IsSelected = true;
            model.Save();

            var saved = JObject.Parse(File.ReadAllText(Path.Combine(setup.ConfigsDirectory, "atol_config.json")));
            // The saved keys mix snake_case and Pascal case, as in Setup.Config. Selecting card
            // adds it after cash.
            Assert.Equal("7711111111 usn_income True Наличные Банковская карта", string.Join(" ", saved["inn"], saved["sno"], saved["IsEnabled"], string.Join(" ", saved["ActivePaymentTypes"])));
            // A new order closed after Save carries the new INN with no restart of the plug-in.
            Assert.Equal("7711111111", (string)CloseAndWaitForReceipt(setup, Setup.Order())["receipt"]["company"]["inn"]);
        }
    }
}
