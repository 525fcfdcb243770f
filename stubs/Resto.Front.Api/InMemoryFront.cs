// Stand-in for the front program itself: its orders, payment types, buttons, messages, popups
// and printed documents, in memory. What it shows goes as one line to a writer and to Shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    public class Order : IOrder
    {
        public Guid Id { get; set; }
        public OrderStatus Status { get; set; }
        public List<OrderItem> Items { get; set; } = new List<OrderItem>();
        public List<PaymentItem> Payments { get; set; } = new List<PaymentItem>();
        IReadOnlyList<OrderItem> IOrder.Items => Items;
        IReadOnlyList<PaymentItem> IOrder.Payments => Payments;
    }

    public class InMemoryFront : IOperationService, IIntegrationService, ILog, IViewManager
    {
        private readonly string configsDirectory;
        private readonly TextWriter output;
        private readonly Dictionary<string, Action<(IViewManager, IReceiptPrinter)>> pluginsMenu = new Dictionary<string, Action<(IViewManager, IReceiptPrinter)>>();
        private readonly Dictionary<string, Action<(IViewManager, IOrder, ICashRegisterInfo)>> closedOrderScreen = new Dictionary<string, Action<(IViewManager, IOrder, ICashRegisterInfo)>>();
        private readonly List<Action<IOrder>> orderWatchers = new List<Action<IOrder>>();
        private readonly Dictionary<Guid, Order> orders = new Dictionary<Guid, Order>();
        private readonly Dictionary<string, string> externalData = new Dictionary<string, string>();

        public InMemoryFront(string configsDirectory, TextWriter output)
        {
            this.configsDirectory = configsDirectory;
            this.output = output;
        }

        public List<string> Shown { get; } = new List<string>();
        public IEnumerable<string> Buttons => pluginsMenu.Keys.Concat(closedOrderScreen.Keys);

        public void CloseOrder(Order order)
        {
            order.Id = order.Id == Guid.Empty ? Guid.NewGuid() : order.Id;
            order.Status = OrderStatus.Closed;
            lock (orders)
                orders[order.Id] = order;
            orderWatchers.ToList().ForEach(watch => watch(order));
        }

        public void CancelOrder(Order order)
        {
            order.Status = OrderStatus.Cancelled;
            orderWatchers.ToList().ForEach(watch => watch(order));
        }

        public void PressClosedOrderButton(string caption, IOrder order) => closedOrderScreen[caption]((this, order, null));

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, IReceiptPrinter printer)> callback) =>
            Add(pluginsMenu, new KeyValuePair<string, Action<(IViewManager, IReceiptPrinter)>>(caption, callback));

        public IDisposable AddButtonToClosedOrderScreen(string caption, Action<(IViewManager viewManager, IOrder order, ICashRegisterInfo cashRegister)> callback) =>
            Add(closedOrderScreen, new KeyValuePair<string, Action<(IViewManager, IOrder, ICashRegisterInfo)>>(caption, callback));

        public IDisposable SubscribeOrderChanged(Action<IOrder> onChanged) => Add(orderWatchers, onChanged);

        /// <summary>
        /// This stub always returns the same two payment types, cash and card, whereas a running
        /// front returns the payment types it is set up with.
        /// </summary>
        public IEnumerable<PaymentTypeInfo> GetPaymentTypes() => new[]
        {
            new PaymentTypeInfo { Name = "Наличные", Kind = PaymentTypeKind.Cash },
            new PaymentTypeInfo { Name = "Банковская карта", Kind = PaymentTypeKind.Card },
        };

        public IOrder GetOrderById(Guid orderId)
        {
            lock (orders)
                return orders[orderId];
        }

        public string GetOrderExternalData(IOrder order, string key)
        {
            lock (externalData)
                return externalData.TryGetValue(order.Id + key, out var value) ? value : null;
        }

        public void SetOrderExternalData(IOrder order, string key, string value)
        {
            lock (externalData)
                externalData[order.Id + key] = value;
        }

        public string GetConfigsDirectoryPath() => configsDirectory;
        public void AddNotificationMessage(string message, string caption) => Show("notification", caption + ": " + message);
        public void AddErrorMessage(string message, string caption) => Show("error message", caption + ": " + message);
        public void ShowErrorPopup(string message) => Show("popup", message);
        /// <summary>
        /// Printing here only renders the markup to text, with a qrcode element shown as its
        /// content, and records the text as a shown line; no document goes to a printer.
        /// </summary>
        public void Print(XElement document) => Show("printed", Render(document));
        public void Info(string message) => Show("log INFO", message);
        public void Warn(string message) => Show("log WARN", message);
        public void Error(string message) => Show("log ERROR", message);
        public void Error(string message, Exception exception) => Show("log ERROR", message + " " + exception);

        /// <summary>The print markup: an element a line, "qrcode" shown as the text a printer encodes.</summary>
        private static string Render(XElement element) => element.Name == "qrcode" ? "[QR-код: " + element.Value + "]"
            : string.Join(Environment.NewLine, element.Nodes().Select(node => node is XElement child ? Render(child) : ((XText)node).Value.TrimEnd()));

        private void Show(string kind, string text)
        {
            lock (Shown)
            {
                Shown.Add(kind + ": " + text);
                output.WriteLine(kind + ": " + text);
            }
        }

        private static IDisposable Add<T>(ICollection<T> list, T item)
        {
            list.Add(item);
            return new Removal(() => list.Remove(item));
        }

        private class Removal : IDisposable
        {
            private readonly Func<bool> remove;
            public Removal(Func<bool> remove) => this.remove = remove;
            public void Dispose() => remove();
        }
    }
}
