/*
 * Sends a sell or refund receipt through PluginContext.AtolClient and repeats until it succeeds,
 * hits a code that stops the attempts, or runs out of tries. Each attempt checks, in order, a Uuid
 * in the response data, an error in the response data, an ErrorResponse parsed from the raw
 * content, and a transport exception. Some codes switch the plugin off through
 * PluginContext.Config.IsEnabled. True is returned on success and on several codes that end the
 * loop without another try.
 */
using AtolRestClient.Common.Models;
using Plugin.App.Extensions;
using System;
using System.Threading;

namespace Plugin.App.Helpers
{
    public class RegisterCheckHelper
    {
        /// <summary>
        /// Implements atol printing
        /// </summary>
        /// <param name="sellData"> Object representation of data in the iikoRMS database </param>
        /// <param name="tryCount"> Number of attempts </param>
        /// <returns> It` true if printing success. otherwise return false </returns>
        public static bool Register(ISellData sellData, int tryCount, bool isRefund = false)
        {
            // A tryCount of zero or less sends nothing and returns false; e.g. tryCount 3 with
            // repeated unknown errors makes three calls, sleeps about 9 s and returns false.
            for (int i = 0; i < tryCount; i++)
            {
                var response = isRefund ? PluginContext.AtolClient.RegisterSellRefund(sellData) : PluginContext.AtolClient.RegisterSell(sellData);
                // Parsed on every attempt, but only consulted when the response data carries
                // neither a Uuid nor an error.
                var error = response?.Content?.GetObjectFromJson<ErrorResponse>();
                
                if (response.Data?.Uuid != null)
                {
                    if (isRefund)
                    {
                        var message = "Чек отмены заказа отправлен на фискализацию. Uuid " + response.Data?.Uuid;
                        PluginContext.Logger.Information(message);
                        PluginContext.Operations.AddNotificationMessage(message: message, caption: "Плагин Атол");
                    }
                    else
                    {
                        var id = isRefund ? Guid.Parse(sellData.ExternalId.Split('_')[0]) : Guid.Parse(sellData.ExternalId);
                        var order = PluginContext.Operations.GetOrderById(id);
                        // Stores the returned Uuid on the order through SetCheckUuid;
                        // PrintCheckProcessor reads a Uuid back with GetCheckUuid before it
                        // requests the receipt.
                        order.SetCheckUuid(response.Data.Uuid);
                        PluginContext.Logger.Information("Чек оотправлен на фискализацию. Uuid " + response.Data.Uuid + ".");
                    }
                    return true;
                }
                else if (response.Data?.AtolError != null)
                {
                    var atolError = response.Data.AtolError;
                    PluginContext.Logger.Error(atolError.Text);
                    // Codes 10 and 20 disable the plugin and stop the attempts with false.
                    if (atolError.Code == 10 || atolError.Code == 20)
                    {
                        PluginContext.Config.IsEnabled = false;
                        PluginContext.Operations.AddErrorMessage(message: atolError.Text + "\nПлагин отключен", caption: "Плагин Атол");
                        return false;
                    }
                    else if (atolError.Code == 0 || atolError.Code == 1 || atolError.Code == 13
                        || atolError.Code == 31 || atolError.Code == 32 || atolError.Code == 40)
                    {
                        PluginContext.Operations.AddErrorMessage(message: atolError.Text ?? "", caption: "Плагин Атол");
                        PluginContext.Logger.Error("Uncorrect check data: " + atolError.Text);
                        // These codes end the loop with true after showing the error, so no
                        // further attempt is made.
                        return true;
                    }
                    else if (atolError.Code == 33)
                    {
                        PluginContext.Logger.Error("Was added: " + atolError.Text);
                        return true;
                    }
                    else
                    {
                        PluginContext.Operations.AddErrorMessage(message: atolError.Text ?? "", caption: "Плагин Атол");
                        // Unknown codes are reported and fall through to the delay, so the next
                        // attempt resends the same receipt.
                        PluginContext.Logger.Error($"Unknow error: code {atolError.Code}\n{atolError.Text}");
                    }
                }
                else if (error != null)
                {
                    if (error.Error.Code == 0 || error.Error.Code == 1 || error.Error.Code == 12 || error.Error.Code == 13
                        || error.Error.Code == 21 || error.Error.Code == 40)
                    {
                        // This branch has no return, so after it disables the plugin the loop
                        // still goes on to the next attempt.
                        PluginContext.Config.IsEnabled = false;
                        PluginContext.Operations.AddErrorMessage(message: error.Error.Text + "\nПлагин отключен", caption: "Плагин Атол");
                    }
                    else
                    {
                        PluginContext.Operations.AddErrorMessage(message: error.Error.Text ?? "", caption: "Плагин Атол");
                    }
                    
                    PluginContext.Logger.Error(error.Error.Text);
                }
                else if (response.ErrorException != null)
                {
                    PluginContext.Logger.Error(response.ErrorException, response.ErrorException.Message);
                }

                // Runs after each attempt that did not return, including the last one, so a full
                // failure ends with a final 3 s pause before false is returned.
                PluginContext.Logger.Error($"StatusCode: {response.StatusCode}\nContent: {response.Content}");
                Thread.Sleep(3000);
            }

            return false;
        }
    }
}
