/*
 * Adds a button to the closed-order screen that prints a copy of an order's fiscal receipt. The
 * order must be marked processed and carry a check Uuid. The receipt is then fetched with
 * PluginContext.AtolClient.GetCheck and passed to PluginContext.Operations.Print as an XML
 * document holding a text summary and a QR code of the receipt link. Failures show a popup, and
 * exceptions are only logged.
 */
using System;
using System.Text;
using System.Xml.Linq;
using AtolRestClient.Common.Models;
using Plugin.App.Extensions;
using RestSharp;

namespace Plugin.App.Processors
{
    internal class PrintCheckProcessor : IDisposable
    {
        private readonly IDisposable subscription;
        internal PrintCheckProcessor()
        {
            subscription = PluginContext.Operations.AddButtonToClosedOrderScreen("Распечатать чек", PrintCheck);
        }

        private static void PrintCheck((Resto.Front.Api.UI.IViewManager viewManager, Resto.Front.Api.Data.Orders.IOrder order, Resto.Front.Api.Data.Device.ICashRegisterInfo cashRegister) arg)
        {
            try
            {
                if (!arg.order.WasProcessed())
                {
                    arg.viewManager.ShowErrorPopup("Нельзя распечатать чек. Чек не фискализировался в Атол.");
                    return;
                }

                var checkUuid = arg.order.GetCheckUuid();

                // A processed order that has no Uuid yet gets a popup asking to try again later,
                // and no request is sent.
                if (checkUuid != null)
                {
                    var response = PluginContext.AtolClient.GetCheck(checkUuid);

                    if (response.Data?.Payload != null)
                    {
                        // Element names such as center, np and split are the markup that
                        // Operations.Print renders; the QR element comes from GetQrCode on
                        // OfdReceiptUrl.
                        var docElement = new XElement("left", new XElement("center", "Кассовый чек"),
                            new XElement("np"),
                            new XElement("split", CreateMessage(response.Data)),
                            new XElement("np"),
                            new XElement("split", "QR-код чека:"),
                            response.Data.Payload.OfdReceiptUrl.GetQrCode());
                        PluginContext.Operations.Print(docElement);
                    }
                    else
                    {
                        // Picks the most specific reason in this order: the service's error text,
                        // then StatusCode 0 (no HTTP response), then the transport exception, and
                        // otherwise a generic message.
                        var message = response.Data?.AtolError != null ? response.Data?.AtolError.Text :
                            response.StatusCode == 0 ? "Сервер недоступен" : response.ErrorException != null ? response.ErrorException.Message
                            : "Ошибка при попытке запросить чек";
                        arg.viewManager.ShowErrorPopup(message);
                    }
                }
                else
                {
                    arg.viewManager.ShowErrorPopup("Идет фискализация чека. Повторите попытку, позже");
                }
            }
            catch (Exception e)
            {
                PluginContext.Logger.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Six lines: the total, the tax service site, the receipt time, and the FN, FP and FD
        /// values from the payload.
        /// </summary>
        private static string CreateMessage(Check check)
        {
            var sb = new StringBuilder();
            sb.AppendLine($"ИТОГО: {check.Payload.Total}");
            sb.AppendLine($"Сайт ФНС: {check.Payload.FnsSite}");
            sb.AppendLine($"Дата: {check.Payload.ReceiptDatetime}");
            sb.AppendLine($"ФН: {check.Payload.FnNumber}");
            sb.AppendLine($"ФП: {check.Payload.FiscalDocumentAttribute}");
            sb.AppendLine($"ФД: {check.Payload.FiscalDocumentNumber}");
            return sb.ToString();
        }


        public void Dispose()
        {
            subscription.Dispose();
        }
    }
}
