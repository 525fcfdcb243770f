// Stand-in for the ATOL REST client library (AtolRestClient): the three calls of
// ../shared/atol-api.md over HTTP with RestSharp. The service's address is the setting ATOL_URL.
using System;
using AtolRestClient.Common.Enums;
using AtolRestClient.Common.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RestSharp;

namespace AtolRestClient
{
    public class AtolClient
    {
        private readonly RestClient client;
        private readonly string login;
        private readonly string password;
        private readonly string groupCode;
        private string token;

        private static readonly JsonSerializerSettings SnakeCase = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
            NullValueHandling = NullValueHandling.Ignore,
        };

        public AtolClient(string login, string password, string groupCode, FFDVersion ffdVersion)
        {
            var baseUrl = Environment.GetEnvironmentVariable("ATOL_URL") ?? throw new InvalidOperationException("ATOL_URL is not set: it holds the ATOL service's address");
            client = new RestClient(baseUrl.TrimEnd('/') + (ffdVersion == FFDVersion.Ffd12 ? "/possystem/v5/" : "/possystem/v4/"));
            this.login = login;
            this.password = password;
            this.groupCode = groupCode;
        }

        public IRestResponse<SellResponse> RegisterSell(ISellData sellData) => Send<SellResponse>(groupCode + "/sell", Method.POST, sellData);

        public IRestResponse<SellResponse> RegisterSellRefund(ISellData sellData) => Send<SellResponse>(groupCode + "/sell_refund", Method.POST, sellData);

        public IRestResponse<Check> GetCheck(string uuid) => Send<Check>(groupCode + "/report/" + uuid, Method.GET, null);

        /// <summary>
        /// The token is asked for once and kept. When that fails, its answer is returned with no
        /// Data, so the caller reads the error from Content.
        /// </summary>
        private IRestResponse<T> Send<T>(string resource, Method method, object body)
        {
            if (token == null)
            {
                var answer = Execute("getToken", Method.POST, new { login, pass = password });
                token = Deserialize<TokenResponse>(answer.Content)?.Token;
                if (token == null)
                    return (RestResponse<T>)answer;
            }
            var response = (RestResponse<T>)Execute(resource, method, body);
            response.Data = Deserialize<T>(response.Content);
            return response;
        }

        private RestResponse Execute(string resource, Method method, object body)
        {
            var request = new RestRequest(resource, method);
            if (token != null)
                request.AddHeader("Token", token);
            if (body != null)
                request.AddParameter("application/json", JsonConvert.SerializeObject(body, SnakeCase), ParameterType.RequestBody);
            return (RestResponse)client.Execute(request);
        }

        /// <summary>
        /// Text that is not JSON gives no object; Content still holds it.
        /// </summary>
        private static T Deserialize<T>(string content)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(content ?? "", SnakeCase);
            }
            catch (JsonException)
            {
                return default;
            }
        }
    }
}
