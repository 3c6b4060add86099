/*
 * Posts license data to a remote validation service and turns every outcome into a
 * ValidationResponse instead of throwing. Each request method builds its own HttpClient, sends the
 * stored key as a bearer token with a JSON Accept header, posts to a path appended to the base
 * address, and deserializes the body with Newtonsoft. Network errors and unreadable bodies are
 * caught and reported through SuccessfulRequest and ResponseMessage.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace AamvaHandler
{
    public class AamvaRequest
    {
        string APIKEY = "";
        string BaseAddress = "https://validation-service.example";

        public AamvaRequest(string key)
        {
            APIKEY = key;
        }

        /// <summary>
        /// Chains to the one-argument constructor so the key is stored first, then replaces the
        /// default base address; pass it without a trailing slash, since each path is appended
        /// starting with '/'.
        /// </summary>
        public AamvaRequest(string key, string baseAddress) : this(key)
        {
            BaseAddress = baseAddress;
        }

        /// <summary>
        /// Sends the barcode text unchanged as a UTF-8 text/plain body, leaving all parsing of
        /// barcodeContent to the service.
        /// </summary>
        public async Task<ValidationResponse> RequestValidationWithRawData(string barcodeContent)
        {
            string responseData = "";
            ValidationResponse responseObject = new ValidationResponse();

            HttpClient Client = new HttpClient();

            try
            {
                string apiUri = BaseAddress + "/api/ServiceWebApp/ReceiveRawData";
        
                Client.DefaultRequestHeaders.Accept.Clear();
                Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", APIKEY);

                Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                HttpResponseMessage response = await Client.PostAsync(apiUri, new StringContent(barcodeContent, Encoding.UTF8, "text/plain"));

                if (response.IsSuccessStatusCode)
                {
                    responseData = await response.Content.ReadAsStringAsync();
                    
                    responseObject = JsonConvert.DeserializeObject<ValidationResponse>(responseData);

                    return responseObject;
                }
                else
                {
                    responseData = await response.Content.ReadAsStringAsync();
                
                    // A failure status may still carry the service's own JSON reply, which is
                    // returned as is; only when the body deserializes to null, as an empty body
                    // does, is a fallback built, e.g. a 401 with empty body gives "Not Successful
                    // - Unauthorized" with SuccessfulRequest left false.
                    responseObject = JsonConvert.DeserializeObject<ValidationResponse>(responseData) ?? new ValidationResponse { ResponseMessage = "Not Successful - " + response.ReasonPhrase };
                    
                    return responseObject;
                }

            }
            catch (HttpRequestException e)
            {
                // Reached when the request itself fails, before responseObject is reassigned, so
                // it is still the fresh empty instance and only these two fields change.
                responseData = e.Message;
                responseObject.SuccessfulRequest = false;
                responseObject.ResponseMessage = "Not Successful - " + responseData;

                return responseObject;
            }
            catch (Exception e)
            {
                // Catches everything else, e.g. a non-JSON error body makes DeserializeObject
                // throw, so the parser's message is reported instead of the HTTP status.
                responseData = e.Message;
                responseObject.SuccessfulRequest = false;
                responseObject.ResponseMessage = "Not Successful - " + responseData;

                return responseObject;
            }
        }

        /// <summary>
        /// Same flow as the raw-data method, but the license is serialized with Newtonsoft's
        /// default settings and failures also add their message to Errors.
        /// </summary>
        public async Task<ValidationResponse> RequestValidationWithDriversLicense(DriversLicense driversLicense)
        {
            string responseData = "";
            ValidationResponse responseObject = new ValidationResponse();

            HttpClient Client = new HttpClient();

            try
            {
                string apiUri = BaseAddress + "/api/ServiceWebApp/ReceiveDriversLicenseData";
        
                Client.DefaultRequestHeaders.Accept.Clear();
                Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", APIKEY);

                Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var serializedDriversLicense = JsonConvert.SerializeObject(driversLicense);
                HttpResponseMessage response = await Client.PostAsync(apiUri, new StringContent(serializedDriversLicense));

                if (response.IsSuccessStatusCode)
                {
                    responseData = await response.Content.ReadAsStringAsync();
                    
                    responseObject = JsonConvert.DeserializeObject<ValidationResponse>(responseData);

                    return responseObject;
                }
                else
                {
                    responseData = await response.Content.ReadAsStringAsync();

                    // This fallback also records the reason phrase in Errors, so callers that read
                    // only Errors still see the failure.
                    responseObject = JsonConvert.DeserializeObject<ValidationResponse>(responseData) ?? new ValidationResponse { ResponseMessage = "Not Successful - " + response.ReasonPhrase, Errors = new List<string> { response.ReasonPhrase } };
                    
                    return responseObject;
                }

            }
            catch (HttpRequestException e)
            {
                responseData = e.Message;
                responseObject.SuccessfulRequest = false;
                responseObject.ResponseMessage = "Not Successful - " + responseData;
                // Errors is null on a new ValidationResponse, so the list is created before the
                // message is added.
                if (responseObject.Errors == null)
                    responseObject.Errors = new List<string>();
                responseObject.Errors.Add(e.Message);

                return responseObject;
            }
            catch (Exception e)
            {
                responseData = e.Message;
                responseObject.SuccessfulRequest = false;
                responseObject.ResponseMessage = "Not Successful - " + responseData;
                if (responseObject.Errors == null)
                    responseObject.Errors = new List<string>();
                responseObject.Errors.Add(e.Message);

                return responseObject;
            }
        }
    }
}
