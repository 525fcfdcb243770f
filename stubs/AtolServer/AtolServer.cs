// Stand-in for the ATOL cloud fiscal service, which drives fiscal registers: the slice of
// ../shared/atol-api.md on 127.0.0.1, keeping what it registers in memory.
// Run: AtolServer PORT LOGIN PASSWORD GROUP_CODE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace AtolServer
{
    public class AtolServer : IDisposable
    {
        /// <summary>
        /// Every receipt reports this one fixed fiscal drive number; the real service reports the
        /// drive of the register that fiscalized the receipt.
        /// </summary>
        private const string FnNumber = "9999078900012345";
        private readonly HttpListener listener = new HttpListener();
        private readonly string prefix;
        private readonly string login;
        private readonly string password;
        private readonly string groupCode;
        private readonly HashSet<string> tokens = new HashSet<string>();

        /// <summary>The receipts it registered, by uuid: the request as sent, and its report.</summary>
        public Dictionary<string, (JObject Request, JObject Payload)> Receipts { get; } = new Dictionary<string, (JObject, JObject)>();

        public AtolServer(int port, string login, string password, string groupCode)
        {
            prefix = $"http://127.0.0.1:{port}/";
            this.login = login;
            this.password = password;
            this.groupCode = groupCode;
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            new AtolServer(int.Parse(args[0]), args[1], args[2], args[3]).Start();
            Console.WriteLine("ATOL stand-in on 127.0.0.1:" + args[0] + "; Ctrl+C stops it");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(Accept, null);
        }

        private void Accept(IAsyncResult result)
        {
            try
            {
                var context = listener.EndGetContext(result);
                listener.BeginGetContext(Accept, null);
                Answer(context);
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        private void Answer(HttpListenerContext context)
        {
            (int Status, JObject Body) answer;
            try
            {
                var request = context.Request;
                lock (Receipts)
                    answer = Route(request.HttpMethod, request.Url.AbsolutePath.Split('/'), request.Headers["Token"], new StreamReader(request.InputStream).ReadToEnd());
            }
            catch (Exception e)
            {
                answer = Error(400, 1, "Некорректный запрос: " + e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(answer.Body.ToString());
            context.Response.StatusCode = answer.Status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>path: "", "possystem", "v4" or "v5", then "getToken", or the group code and the call.</summary>
        private (int, JObject) Route(string method, string[] path, string token, string body)
        {
            if (path.Length == 4 && path[3] == "getToken" && method == "POST")
            {
                var credentials = JObject.Parse(body);
                if ((string)credentials["login"] != login || (string)credentials["pass"] != password)
                    return Error(401, 12, "Неверный логин или пароль");
                tokens.Add(token = Guid.NewGuid().ToString("N"));
                return Result(new JObject { ["token"] = token });
            }
            // Tokens issued here never expire while the server runs, unlike the real service,
            // whose tokens expire after a day, so a client that keeps its token forever is never
            // refused here.
            if (token == null || !tokens.Contains(token))
                return Error(401, 11, "Токен не передан или недействителен");
            if (path.Length < 5 || path[3] != groupCode)
                return Error(400, 20, "Неизвестный код группы");
            if (method == "POST" && (path[4] == "sell" || path[4] == "sell_refund"))
                return Register(JObject.Parse(body));
            // A registered receipt is reported as done with its payload at once; the real service
            // answers wait, without a payload, until a register has fiscalized it.
            if (path.Length == 6 && path[4] == "report")
                return Receipts.TryGetValue(path[5], out var receipt)
                    ? Result(new JObject { ["uuid"] = path[5], ["status"] = "done", ["payload"] = receipt.Payload })
                    : Error(400, 34, "Чек с uuid " + path[5] + " не найден");
            return Error(404, 0, "Неизвестный запрос");
        }

        private (int, JObject) Register(JObject request)
        {
            var receipt = request["receipt"];
            var total = (decimal)receipt["total"];
            if (!receipt["items"].Any() || receipt["payments"].Sum(p => (decimal)p["sum"]) != total)
                return Error(400, 32, "Ошибка валидации чека: нет позиций или оплаты не равны итогу");
            var externalId = (string)request["external_id"];
            if (Receipts.Values.Any(r => (string)r.Request["external_id"] == externalId))
                return Error(400, 33, "Чек с external_id " + externalId + " уже зарегистрирован");
            var number = Receipts.Count + 1;
            var attribute = (uint)(externalId + total).GetHashCode();
            var uuid = Guid.NewGuid().ToString();
            Receipts[uuid] = (request, new JObject
            {
                ["total"] = total,
                ["fns_site"] = "www.nalog.gov.ru",
                ["fn_number"] = FnNumber,
                ["receipt_datetime"] = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"),
                ["fiscal_document_number"] = number,
                ["fiscal_document_attribute"] = attribute,
                ["ofd_receipt_url"] = $"{prefix}receipt?fn={FnNumber}&i={number}&fp={attribute}",
            });
            return Result(new JObject { ["uuid"] = uuid, ["status"] = "wait" });
        }

        private static (int, JObject) Result(JObject result)
        {
            result["error"] = null;
            result["timestamp"] = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            return (200, result);
        }

        private static (int, JObject) Error(int status, int code, string text) =>
            (status, new JObject { ["error"] = new JObject { ["code"] = code, ["text"] = text } });

        public void Dispose() => listener.Close();
    }
}
