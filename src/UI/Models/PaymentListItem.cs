/*
 * One payment type in settings; selected names become ActivePaymentTypes on save.
 */
namespace Plugin.App.UI.Models
{
    public class PaymentListItem
    {
        public string ItemValue { get; set; }
        public bool IsSelected { get; set; }
    }
}
