/*
 * Fetches a product by barcode from the web service at CurrentSettings.ApiURL, always with price
 * group 2, and deserializes the JSON into Good with case-insensitive property matching. Every
 * failure returns a default Good, and its name is replaced with an error text when the base URL is
 * not a valid absolute http or https address.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;
using ZenleRia.Models;

namespace ZenleRia.Services
{
    public class GoodsService
    {
        JsonSerializerOptions options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
        };

        const int PriceGroupID = 2;

        private HttpClient GetClient()
        {
            var client = new HttpClient();
            client.DefaultRequestHeaders.Add("Accept", "application/json");

            return client;
        }

        public async Task<Good> Get(string barcode)
        {
            var apiUrl = $"http://{CurrentSettings.ApiURL}/api/goods/";
            
            try
            {
                using (var client = GetClient())
                {
                    client.Timeout =  TimeSpan.FromSeconds(10);
                    string result = await client.GetStringAsync($"{apiUrl}{barcode}/{PriceGroupID}");

                    // A JSON null body is answered with the "not found" Good too.
                    return JsonSerializer.Deserialize<Good>(result, options) ?? new Good();
                }
            }
            catch(Exception)
            {
                var good = new Good();

                bool result = Uri.TryCreate(apiUrl, UriKind.Absolute, out Uri uriResult)
                    && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);

                if(!result)
                {
                    good.PrintName = "Указан не действительный URL адрес до веб-сервиса";
                }

                return good;
            }

        }
    }
}
