/*
 * Turns order changes in the front into ATOL receipts. The subscription made in the constructor
 * calls OnOrderChanged for each change. A closed order with a payment of an active type is marked
 * processed and sent as a sale, and a cancelled order that was marked is sent as a refund. Send
 * builds and registers the receipt on a pool thread and logs failures.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AtolRestClient.Common.Enums;
using AtolRestClient.Common.Models;
using Plugin.App.Extensions;
using Plugin.App.Helpers;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Processors
{
    /// <summary>
    /// The order watcher: a closed order paid with an active payment type is sent as a sale
    /// receipt, and a processed order that is cancelled as a refund receipt.
    /// </summary>
    internal class OrderProcessor : IDisposable
    {
        private const int TryCount = 3;
        private readonly IDisposable subscription;

        internal OrderProcessor()
        {
            subscription = PluginContext.Operations.SubscribeOrderChanged(OnOrderChanged);
        }

        private static void OnOrderChanged(IOrder order)
        {
            var config = PluginContext.Config;
            // When ActivePaymentTypes is null, no payment matches and no sale is sent.
            if (order.Status == OrderStatus.Closed && config.IsEnabled && !order.WasProcessed()
                && order.Payments.Any(p => config.ActivePaymentTypes?.Contains(p.Type.Name) ?? false))
            {
                // The flag is written before the asynchronous send, so a later change event for
                // the same closed order sends no second sale, even if this send fails.
                order.SetProcessed();
                Send(order, new CheckData<SellData> { SellData = new SellData { ExternalId = order.Id.ToString() } });
            }
            else if (order.Status == OrderStatus.Cancelled && order.WasProcessed())
            {
                // A refund checks only the processed flag, not IsEnabled or payment types; the
                // suffix keeps its external id apart from the sale's.
                Send(order, new CheckData<SellData> { SellData = new SellData { ExternalId = order.Id + "_refund" }, IsRefund = true });
            }
        }

        /// <summary>
        /// The receipt is built and sent off the front's thread, so the front goes on meanwhile.
        /// </summary>
        private static void Send(IOrder order, CheckData<SellData> checkData)
        {
            var config = PluginContext.Config;
            Task.Run(() =>
            {
                try
                {
                    checkData.SellData.Receipt = CreateReceipt(order, config);
                    // Exceptions from CreateReceipt or Register are caught below, so none is left
                    // unobserved inside the task.
                    if (!RegisterCheckHelper.Register(checkData.SellData, TryCount, checkData.IsRefund))
                        PluginContext.Logger.Error("Чек заказа {OrderId} не зарегистрирован", checkData.OrderId);
                }
                catch (Exception e)
                {
                    PluginContext.Logger.Error(e, e.Message);
                }
            });
        }

        /// <summary>
        /// Exactly one unit field is set per item: the text unit for FFD 1.05, the converted code
        /// for FFD 1.2. Total sums the item sums, so items of 100 and 50 give 150, whatever the
        /// payments add up to.
        /// </summary>
        private static Receipt CreateReceipt(IOrder order, IConfig config) => new Receipt
        {
            Client = new Client { Email = config.Email },
            Company = new Company { Email = config.Email, Sno = config.Sno, Inn = config.Inn, PaymentAddress = config.Address },
            Items = order.Items.Select(item => new ReceiptItem
            {
                Name = item.Name,
                Price = item.Price,
                Quantity = item.Amount,
                Sum = item.Sum,
                MeasurementUnit = config.FFDVersion == FFDVersion.Ffd105 ? item.MeasuringUnit : null,
                Measure = config.FFDVersion == FFDVersion.Ffd12 ? IikoToAtolConverters.IikoToAtolMeasureConverterV5(item.MeasuringUnit) : null,
                Vat = IikoToAtolConverters.IikoToAtolVatConverter(item.VatPercent, item.Sum),
                AgentInfo = config.AgentType == null ? null : new AgentInfo { Type = config.AgentType.Value },
            }).ToList(),
            Payments = order.Payments.Select(payment => new ReceiptPayment
            {
                Type = IikoToAtolConverters.IikoToAtolPaymentTypeConverter(payment.Type.Kind),
                Sum = payment.Sum,
            }).ToList(),
            Total = order.Items.Sum(item => item.Sum),
        };

        public void Dispose()
        {
            // Stops new change events; sends already running on the pool go on.
            subscription.Dispose();
        }
    }
}
