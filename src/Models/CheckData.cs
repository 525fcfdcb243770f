/*
 * Wraps a receipt payload with its last send time and a refund flag.
 */
using System;
using AtolRestClient.Common.Models;

namespace Plugin.App.Models
{
    public class CheckData<T> where T : ISellData
    {
        public Guid OrderId
        {
            get
            {
                // For a refund, the order Guid is the text before the first '_'; a prefix that is
                // not a Guid makes Guid.Parse throw.
                return IsRefund ? Guid.Parse(SellData.ExternalId.Split('_')[0]) : Guid.Parse(SellData.ExternalId);
            }
        }
        public T SellData { get; set; }
        public DateTime LastSendDateTime { get; set; }
        public bool IsRefund { get; set; }
    }
}
