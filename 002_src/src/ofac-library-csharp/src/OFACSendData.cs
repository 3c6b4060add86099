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
        /// Task that Sends reuqest to OFAC API
        /// </summary>
        /// <param name="ofacRequest"></param>
        /// <returns>This call's own outcome; the static fields hold the outcome of the call that ended last</returns>
        public static async Task<(Boolean responseSuccess, int responseCode, string ResponseFromServer)> SendDataToOFAC(OfacRequest ofacRequest)
        {
            // This call's own outcome, kept apart from the static fields that a concurrent call also writes
            Boolean responseSuccess = false;
            string ResponseFromServer = "";
            int responseCode = 0;
            HttpClient wcfClient = new HttpClient();
            try
            {
                string wcfServiceUrl = OfacApiUrl;

                // lets make it wait 
                wcfClient.Timeout = TimeSpan.FromSeconds(Convert.ToInt32(20));

                wcfClient.DefaultRequestHeaders.Accept.Clear();
                wcfClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                // Serialize our concrete class into a JSON String
                string jsonData = JsonConvert.SerializeObject(ofacRequest);

                HttpResponseMessage wcfResponse = await wcfClient.PostAsync(wcfServiceUrl, new StringContent(jsonData, Encoding.UTF8, "application/json"));
                if (wcfResponse.IsSuccessStatusCode)
                {
                    responseSuccess = true;

                    ResponseFromServer = await wcfResponse.Content.ReadAsStringAsync();

                    responseCode = (int)wcfResponse.StatusCode;
                }
                else
                {
                    responseSuccess = false;

                    ResponseFromServer = await wcfResponse.Content.ReadAsStringAsync();

                    responseCode = (int)wcfResponse.StatusCode;
                }
            }
            catch (HttpRequestException ex)
            {
                responseSuccess = false;
                responseCode = -1;
                ResponseFromServer = ex.Message;
                ResponseFromServer = " : 2 :" + ResponseFromServer;
            }
            catch (Exception ex)
            {
                responseSuccess = false;
                responseCode = -1;
                ResponseFromServer = ex.Message;
                ResponseFromServer = " : 3 : " + ResponseFromServer;
            }
            OFACSendData.responseSuccess = responseSuccess;
            OFACSendData.ResponseFromServer = ResponseFromServer;
            OFACSendData.responseCode = responseCode;
            return (responseSuccess, responseCode, ResponseFromServer);
        }
    }
}
