/*
 * Static conversions from host order data to the receipt client's models: a unit name to a measure
 * code, a tax percent and gross sum to a Vat, and a payment kind to a PaymentType.
 */
using AtolRestClient.Common.Models;
using System;
using System.Collections.Generic;
using AtolRestClient.Common.Enums;
using Resto.Front.Api.Data.Payments;

namespace Plugin.App.Helpers
{
    internal class IikoToAtolConverters
    {
        /// <summary>
        /// Keys match exactly with the default comparer, so "кг" gives 11, while "Кг", "kg" or any
        /// other unlisted name gives 255.
        /// </summary>
        private static readonly Dictionary<string, int> Measures = new Dictionary<string, int>
            {
                { "шт",   0 },
                { "порц", 0 },
                { "уп",   0 },
                { "упак", 0 },
                { "г",   10 },
                { "кг",  11 },
                { "мл",  40 },
                { "л",   41 },
            };

        internal static int IikoToAtolMeasureConverterV5(string measuringUnitName)
        {
            if (!Measures.TryGetValue(measuringUnitName, out var code))
            {
                return 255;
            }

            return code;
        }

        internal static Vat IikoToAtolVatConverter(decimal? taxPercent, decimal sum)
        {
            // Extracts the tax already contained in a gross sum as sum / (100 + p) * p, rounded to
            // two places; e.g. sum 120 at 20 gives 120 / 120 * 20 = 20.00, and a null percent
            // gives 0.
            decimal taxSum = decimal.Round(taxPercent != null ? (sum / (100 + (decimal)taxPercent) * (decimal)taxPercent) : decimal.Zero, 2);

            // Only null, 0, 10 and 20 are accepted; any other percent throws, after the tax sum
            // has already been computed.
            VatType vatType = taxPercent switch
            {
                null => VatType.None,
                0 => VatType.Vat0,
                10 => VatType.Vat10,
                20 => VatType.Vat20,
                _ => throw new Exception($"uncorrect tax percent {taxPercent}, must be null, 0, 10, 20")
            };

            return new Vat { VatType = vatType, Sum = taxSum };
        }

        internal static PaymentType IikoToAtolPaymentTypeConverter(PaymentTypeKind iikoPaymentType)
        {
            return iikoPaymentType switch
            {
                PaymentTypeKind.Cash => PaymentType.Cash,
                PaymentTypeKind.Prepay => PaymentType.Prepay,
                PaymentTypeKind.Credit or PaymentTypeKind.Card or PaymentTypeKind.External or PaymentTypeKind.Profit or PaymentTypeKind.Withdraw => PaymentType.Credit,
                _ => PaymentType.Other,
            };
        }
    }
}
