/*
 * Per-order record holding a check Uuid, a refund Uuid and a processed flag.
 */
namespace Plugin.App.Models
{
    public class OrderExternalData
    {
        public string Uuid { get; set; }
        public string RefundUuid { get; set; }
        public bool WasProcessed { get; set; }
    }
}
