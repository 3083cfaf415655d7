/*
 * Sends an HTTP POST to a path under a shared base address and returns the response body as a
 * string. Each call builds a new HttpClient with a Basic authorization header. No internet access,
 * a failure status and any exception all produce an empty string, which callers can't tell apart
 * from an empty body.
 */
using System;
using Xamarin.Essentials;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace artificialintelligence.Server
{
    public class ServerConnection
    {
        private HttpClient HttpClient;
        /// <summary>
        /// Static, so changing it affects every later call from any instance.
        /// </summary>
        public static string BaseAddress = "https://backend.example";

        /// <summary>
        /// _url is resolved against BaseAddress. A non-empty _requestcontent becomes the POST body;
        /// null or empty sends the POST with no body.
        /// </summary>
        public async Task<string> getDataFromServer(string _url, string _requestcontent = null)
        {
            string content = "";

            // Any other access state, such as ConstrainedInternet or None, skips the request
            // entirely.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient = new HttpClient();
                    HttpClient.BaseAddress = new Uri(BaseAddress);

                    HttpResponseMessage result = null;

                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, _url);

                    // Base64-encodes the UTF-8 bytes of a user:password pair for the Basic scheme.
                    byte[] aBytes = new UTF8Encoding().GetBytes("<username>:<password>");
                    HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(aBytes));

                    if (!string.IsNullOrEmpty(_requestcontent))
                    {
                        // StringContent without an explicit encoding or media type sends the text
                        // as UTF-8 text/plain.
                        request.Content = new StringContent(_requestcontent);
                        result = await HttpClient.SendAsync(request);
                    }
                    else
                    {
                        result = await HttpClient.SendAsync(request);
                    }

                    // A failure status leaves content empty without reading the body.
                    if (result.IsSuccessStatusCode)
                    {
                        content = await result.Content.ReadAsStringAsync();
                    }
                }
                catch (HttpRequestException httpRequestException)
                {
                    Console.WriteLine("Internet exceltion - " + httpRequestException.Message);
                }
                catch (System.Net.WebException webException)
                {
                    Console.WriteLine("Internet exceltion - " + webException.Message);

                }
                catch (Exception ex)
                {
                    Console.WriteLine("Internet exceltion - " + ex.Message);
                }
            }

            return content;
        }
    }
}
