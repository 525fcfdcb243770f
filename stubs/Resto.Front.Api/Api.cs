// Stand-in for the front program's plug-in API (Resto.Front.Api), which no registry serves:
// only the members that the plug-in calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>
    /// The front creates the plug-in's start class with its operations, integration and log
    /// services, and disposes it when the plug-in is unloaded.
    /// </summary>
    public interface IFrontPlugin : IDisposable { }

    public interface IReceiptPrinter { }

    public interface IOperationService
    {
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, IReceiptPrinter printer)> callback);
        IDisposable AddButtonToClosedOrderScreen(string caption, Action<(IViewManager viewManager, IOrder order, ICashRegisterInfo cashRegister)> callback);
        IDisposable SubscribeOrderChanged(Action<IOrder> onChanged);
        IEnumerable<PaymentTypeInfo> GetPaymentTypes();
        IOrder GetOrderById(Guid orderId);
        string GetOrderExternalData(IOrder order, string key);
        void SetOrderExternalData(IOrder order, string key, string value);
        void AddNotificationMessage(string message, string caption);
        void AddErrorMessage(string message, string caption);
        void Print(XElement document);
    }

    public interface IIntegrationService
    {
        string GetConfigsDirectoryPath();
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        void ShowErrorPopup(string message);
    }
}

namespace Resto.Front.Api.Data.Device
{
    public interface ICashRegisterInfo { }
}

namespace Resto.Front.Api.Data.Orders
{
    public enum OrderStatus { New, Closed, Cancelled }

    public interface IOrder
    {
        Guid Id { get; }
        OrderStatus Status { get; }
        IReadOnlyList<OrderItem> Items { get; }
        IReadOnlyList<PaymentItem> Payments { get; }
    }

    public class OrderItem
    {
        public string Name { get; set; }
        public string MeasuringUnit { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal Sum { get; set; }
        public decimal? VatPercent { get; set; }
    }
}

namespace Resto.Front.Api.Data.Payments
{
    public enum PaymentTypeKind { Cash, Card, Credit, External, Prepay, Profit, Withdraw }

    public class PaymentTypeInfo
    {
        public string Name { get; set; }
        public PaymentTypeKind Kind { get; set; }
    }

    public class PaymentItem
    {
        public PaymentTypeInfo Type { get; set; }
        public decimal Sum { get; set; }
    }
}
