/*
 * Keeps an order's fiscalization state as one JSON object under a single key of the front's order
 * external data. Each change reads the stored object, applies the change and writes the whole
 * object back, so setting the uuid keeps the processed flag, and setting the flag keeps the uuid.
 */
using System;
using Newtonsoft.Json;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Extensions
{
    /// <summary>
    /// The fiscalization state of an order is kept as OrderExternalData on the order in the front.
    /// </summary>
    internal static class OrderExtensions
    {
        private const string Key = "AtolPlugin";

        /// <summary>
        /// Missing data, or text that does not parse strictly as OrderExternalData, gives a newly
        /// constructed object instead of null.
        /// </summary>
        private static OrderExternalData GetExternalData(this IOrder order) =>
            PluginContext.Operations.GetOrderExternalData(order, Key)?.GetObjectFromJson<OrderExternalData>() ?? new OrderExternalData();

        private static void ChangeExternalData(this IOrder order, Action<OrderExternalData> change)
        {
            var data = order.GetExternalData();
            change(data);
            PluginContext.Operations.SetOrderExternalData(order, Key, JsonConvert.SerializeObject(data));
        }

        public static bool WasProcessed(this IOrder order) => order.GetExternalData().WasProcessed;

        public static void SetProcessed(this IOrder order) => order.ChangeExternalData(data => data.WasProcessed = true);

        public static string GetCheckUuid(this IOrder order) => order.GetExternalData().Uuid;

        public static void SetCheckUuid(this IOrder order, string uuid) => order.ChangeExternalData(data => data.Uuid = uuid);
    }
}
