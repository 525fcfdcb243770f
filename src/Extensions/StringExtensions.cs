using System.Xml.Linq;
using Newtonsoft.Json;

namespace Plugin.App.Extensions
{
    internal static class StringExtensions
    {
        private static readonly JsonSerializerSettings Strict = new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Error };

        /// <summary>
        /// Null for text that is not JSON of T, members beyond T's included.
        /// </summary>
        public static T GetObjectFromJson<T>(this string json) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, Strict);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// The front's print markup for a QR code of the text.
        /// </summary>
        public static XElement GetQrCode(this string text) => new XElement("qrcode", text);
    }
}
