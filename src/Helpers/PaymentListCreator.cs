/*
 * Lists each host payment type by Name and pre-selects those whose names appear in
 * config.ActivePaymentTypes; a null list selects none.
 */
using Plugin.App.Models;
using Plugin.App.UI.Models;
using System.Collections.Generic;
using System.Linq;

namespace Plugin.App.Helpers
{
    public class PaymentListCreator
    {
        internal static List<PaymentListItem> GetList(IConfig config)
        {
            var list = PluginContext.Operations.GetPaymentTypes().Select(p => new PaymentListItem { ItemValue = p.Name }).ToList();
            // Names are matched by exact string equality.
            list.Where(p => config.ActivePaymentTypes?.Contains(p.ItemValue) ?? false).ToList().ForEach(p => p.IsSelected = true);
            return list;
        }
    }
}
