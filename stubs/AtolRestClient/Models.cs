// Stand-in for the ATOL REST client library (AtolRestClient): the requests and answers of
// ../shared/atol-api.md. AtolClient writes and reads them with snake_case names.
using System;
using System.Collections.Generic;
using AtolRestClient.ClientV4.Enums;
using AtolRestClient.Common.Enums;
using Newtonsoft.Json;

namespace AtolRestClient.Common.Models
{
    public interface ISellData
    {
        string ExternalId { get; }
    }

    public class SellData : ISellData
    {
        public string ExternalId { get; set; }
        public Receipt Receipt { get; set; }
        public string Timestamp { get; set; } = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
    }

    public class Receipt
    {
        public Client Client { get; set; }
        public Company Company { get; set; }
        public List<ReceiptItem> Items { get; set; }
        public List<ReceiptPayment> Payments { get; set; }
        public decimal Total { get; set; }
    }

    public class Client
    {
        public string Email { get; set; }
    }

    public class Company
    {
        public string Email { get; set; }
        public Sno Sno { get; set; }
        public string Inn { get; set; }
        public string PaymentAddress { get; set; }
    }

    public class ReceiptItem
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Sum { get; set; }
        public string PaymentMethod { get; set; } = "full_payment";
        public string PaymentObject { get; set; } = "commodity";
        /// <summary>FFD 1.05 (v4): the unit as text.</summary>
        public string MeasurementUnit { get; set; }
        /// <summary>FFD 1.2 (v5): the unit as a code.</summary>
        public int? Measure { get; set; }
        public Vat Vat { get; set; }
        public AgentInfo AgentInfo { get; set; }
    }

    public class AgentInfo
    {
        public AgentType Type { get; set; }
    }

    public class Vat
    {
        [JsonProperty("type")]
        public VatType VatType { get; set; }
        public decimal Sum { get; set; }
    }

    public class ReceiptPayment
    {
        public PaymentType Type { get; set; }
        public decimal Sum { get; set; }
    }

    public class Error
    {
        public int Code { get; set; }
        public string Text { get; set; }
    }

    public class ErrorResponse
    {
        public Error Error { get; set; }
    }

    public class TokenResponse
    {
        public string Token { get; set; }
    }

    /// <summary>The answer to a sale or refund receipt.</summary>
    public class SellResponse
    {
        public string Uuid { get; set; }
        [JsonProperty("error")]
        public Error AtolError { get; set; }
    }

    /// <summary>The answer to a report request.</summary>
    public class Check : SellResponse
    {
        public Payload Payload { get; set; }
    }

    public class Payload
    {
        public decimal Total { get; set; }
        public string FnsSite { get; set; }
        public string FnNumber { get; set; }
        public string ReceiptDatetime { get; set; }
        public long FiscalDocumentNumber { get; set; }
        public long FiscalDocumentAttribute { get; set; }
        public string OfdReceiptUrl { get; set; }
    }
}
