/*
 * Unit-level checks of the iiko-to-Atol converters, the list builders behind the settings screen,
 * and the log sink. A Setup is created where the code needs the plug-in started; the sink test
 * reads the sink's output from the front's shown lines.
 */
using System;
using System.Linq;
using AtolRestClient.ClientV4.Enums;
using AtolRestClient.Common.Enums;
using Plugin.App;
using Plugin.App.Helpers;
using Plugin.App.LogEventSinks;
using Plugin.App.Models;
using Resto.Front.Api.Data.Payments;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    public class RuleTests
    {
        [Fact]
        public void Converters_MapUnitsByExactName_VatOutOfTheSum_CardLikeKindsToCredit()
        {
            // Units match by exact name only. "Шт" with a capital letter is not the piece unit and
            // falls to 255, and null throws.
            Assert.Equal(new[] { 0, 11, 41, 255 }, new[] { "порц", "кг", "л", "Шт" }.Select(IikoToAtolConverters.IikoToAtolMeasureConverterV5));
            Assert.Throws<ArgumentNullException>(() => IikoToAtolConverters.IikoToAtolMeasureConverterV5(null));
            var vats = new decimal?[] { 20, 10, null }.Select(p => IikoToAtolConverters.IikoToAtolVatConverter(p, 100));
            // VAT is taken out of a gross sum: 100·20/120 = 16.67 and 100·10/110 = 9.09. No rate
            // gives None with sum 0, and a rate of 18 throws a plain Exception.
            Assert.Equal("Vat20 16.67 Vat10 9.09 None 0", string.Join(" ", vats.Select(v => v.VatType + " " + v.Sum)));
            Assert.Throws<Exception>(() => IikoToAtolConverters.IikoToAtolVatConverter(18, 100));
            var kinds = new[] { PaymentTypeKind.Cash, PaymentTypeKind.Prepay, PaymentTypeKind.Card, PaymentTypeKind.Withdraw, (PaymentTypeKind)99 };
            // Card and Withdraw both become Credit, and an undefined kind becomes Other.
            Assert.Equal("Cash Prepay Credit Credit Other", string.Join(" ", kinds.Select(IikoToAtolConverters.IikoToAtolPaymentTypeConverter)));
        }

        [Fact]
        public void ListCreators_ListEveryValue_NoAgentFirst_PaymentTypesSelectedByExactName()
        {
            using var setup = new Setup();
            var sno = ListSnoModelCreator.GetList();
            Assert.Equal(Enum.GetValues(typeof(Sno)).Length, sno.Count);
            Assert.Equal("УСН (доходы)", sno.Single(s => s.Sno == Sno.Usn6).SnoVisibleName);
            var agents = ListAgentTypeModelCreator.GetList();
            // The agent list is null first, then every AgentType in enum order, so index 6 is the
            // sixth enum value.
            Assert.Equal(Enum.GetValues(typeof(AgentType)).Cast<AgentType?>().Prepend(null).ToList(), agents.Select(a => a.AgentTypeWrapper.AgentType).ToList());
            Assert.Equal("Без агента Комиссионер", agents[0].AgentTypeVisibleName + " " + agents[6].AgentTypeVisibleName);
            // Only exact names select a type: "наличные" in lower case misses "Наличные", so only
            // the card is selected.
            Assert.Equal(new[] { false, true }, PaymentListCreator.GetList(new Config { ActivePaymentTypes = new() { "Банковская карта", "наличные" } }).Select(p => p.IsSelected));
            Assert.All(PaymentListCreator.GetList(new Config()), p => Assert.False(p.IsSelected));
        }

        [Fact]
        public void IikoSink_MapsErrorAndInformation_AndEveryOtherLevelToWarn()
        {
            using var setup = new Setup();
            var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(new IikoSink(null)).CreateLogger();
            logger.Information("i");
            logger.Error(new InvalidOperationException("x"), "e");
            logger.Fatal("f");
            logger.Debug("d");
            // Fatal and Debug both land on Warn. The error line is the message, a space, and the
            // exception's text.
            Assert.Equal(new[] { "log INFO: i", "log ERROR: e System.InvalidOperationException: x", "log WARN: f", "log WARN: d" }, setup.Front.Shown);
        }
    }
}
