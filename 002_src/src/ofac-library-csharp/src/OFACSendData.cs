using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text;
using Newtonsoft.Json;

namespace OFACLibrary
{
    /// <summary>
    /// Send Data To OFAC API
    /// </summary>
    public static class OFACSendData
    {
        /// <summary>
        /// Indicator for Success
        /// </summary>
        public static Boolean responseSuccess = false;
        /// <summary>
        /// Response from OFAC API server
        /// </summary>
        public static string ResponseFromServer = "";
        /// <summary>
        /// Status code indicator
        /// </summary>
        public static int responseCode = 0;
        /// <summary>
        /// Address of the OFAC API
        /// </summary>
        public static string OfacApiUrl = @"https://search.ofac-api.com/v3";

        /// <summary>
        /// Task that Sends request to OFAC API
        /// </summary>
        /// <param name="ofacRequest"></param>
        /// <returns>This call's own outcome; the static fields hold the outcome of the call that ended last</returns>
        public static async Task<(Boolean responseSuccess, int responseCode, string ResponseFromServer)> SendDataToOFAC(OfacRequest ofacRequest)
        {
            // This call's own outcome, kept apart from the static fields that a concurrent call also writes
            Boolean responseSuccess = false;
            string ResponseFromServer = "";
            int responseCode = 0;
            HttpClient httpClient = new HttpClient();
            try
            {
                // lets make it wait 
                httpClient.Timeout = TimeSpan.FromSeconds(20);

                // Clearing first keeps application/json as the only Accept value.
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                // Serialize our concrete class into a JSON String
                string jsonData = JsonConvert.SerializeObject(ofacRequest);

                // A timeout after 20 seconds surfaces as a cancellation exception, not
                // HttpRequestException, so it reaches the second catch.
                HttpResponseMessage response = await httpClient.PostAsync(OfacApiUrl, new StringContent(jsonData, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    responseSuccess = true;

                    ResponseFromServer = await response.Content.ReadAsStringAsync();

                    responseCode = (int)response.StatusCode;
                }
                else
                {
                    responseSuccess = false;

                    // The body is read on failure too, so the caller gets the server's error text.
                    ResponseFromServer = await response.Content.ReadAsStringAsync();

                    responseCode = (int)response.StatusCode;
                }
            }
            catch (HttpRequestException ex)
            {
                responseSuccess = false;
                // -1 means no HTTP response arrived; any real status code is positive.
                responseCode = -1;
                // The ": 2 :" and ": 3 :" prefixes tell which catch produced the message.
                ResponseFromServer = " : 2 :" + ex.Message;
            }
            catch (Exception ex)
            {
                responseSuccess = false;
                responseCode = -1;
                ResponseFromServer = " : 3 : " + ex.Message;
            }
            // The static fields are written only after this call's outcome is complete. A
            // concurrent call can still overwrite them, so callers should use the returned tuple.
            OFACSendData.responseSuccess = responseSuccess;
            OFACSendData.ResponseFromServer = ResponseFromServer;
            OFACSendData.responseCode = responseCode;
            return (responseSuccess, responseCode, ResponseFromServer);
        }
    }
}
