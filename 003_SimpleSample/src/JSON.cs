/*
 * Builds a request filter, sends it as JSON in the query string of a GET to the sentiment web
 * service, and turns the reply into a list of sentiment records. Every failure becomes a
 * one-element list whose errorCode is not empty: a thrown exception, a bad status, an empty array,
 * the literal body "Error" or an invalid-session reply. Records parsed from a good reply keep
 * errorCode as an empty string, so callers test the first element's errorCode to tell the two
 * cases apart.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;

namespace SimpleSample
{
    /// <summary>
    /// Fields left null are dropped when serialized, because nulls are ignored. As built here, only
    /// Default, filterType, UserID and SessionID reach the server.
    /// </summary>
    public class FilterJson
    {
        [DataMember]
        public String ContractCompany;
        [DataMember]
        public String Company;
        [DataMember]
        public String[] TaskType;
        [DataMember]
        public String[] RegionName;
        [DataMember]
        public String[] Country;
        [DataMember]
        public String[] ServiceGroupCode;
        [DataMember]
        public String[] ContractCI_Service;
        [DataMember]
        public String[] Constraint_Or_Not;
        [DataMember]
        public String[] ResponsibleOwnerGroup;
        [DataMember]
        public String[] AccountableOwnerGroup;
        [DataMember]
        public String[] AssignmentGroup;
        [DataMember]
        public String[] ALCOE_Filter;
        [DataMember]
        public String[] SLAType;
        [DataMember]
        public String[] TaskProcessCode;
        [DataMember]
        public String[] RS_Constraint;
        [DataMember]
        public String List;
        [DataMember]
        public String Search;
        [DataMember]
        public String Month;
        [DataMember]
        public String Default = ("true");
        [DataMember]
        public String filterType = ("Regional");
        [DataMember]
        public int UserID = 3;
        [DataMember]
        public String SessionID = ("YOUR_SESSION_ID");
    }

    /// <summary>
    /// Because the class carries DataContract, Newtonsoft reads only the DataMember fields. So
    /// errorCode is never filled from the response and holds only errors set locally.
    /// </summary>
    [DataContract]
    public class CSATClientSentiment
    {
        /// <summary>
        /// Maps the JSON key "GDC/Country1", which is not a valid C# name, onto this field.
        /// </summary>
        [DataMember(Name = "GDC/Country1")]
        public string GDC_Country1;

        [DataMember]
        public string RegionName;

        [DataMember]
        public string Class;

        [DataMember]
        public double Happy_Closed;

        [DataMember]
        public double Feedback_Closed;

        [DataMember]
        public string Error;

        /// <summary>
        /// Starts empty so that records parsed from a good reply test as error-free.
        /// </summary>
        public string errorCode = ("");
    }

    public class WebClient
    {
        /// <summary>
        /// The web service's address; the host and the tests point it at this machine.
        /// </summary>
        public static string BaseAddress = "https://mobileapp.example";

        /// <summary>
        /// Returns the inner result unchanged, or a single error record when the inner call throws.
        /// </summary>
        public async Task<List<CSATClientSentiment>> getCSATClientSentimentDataAsync()
        {
            List<CSATClientSentiment> returnData;
            try
            {
                returnData = await getCSATClientSentimentData();
            }
            catch (Exception)
            {
                // No answer, a timeout or a body that is not the expected JSON gives an error
                // record too, like a failing status.
                CSATClientSentiment eData = new CSATClientSentiment();
                eData.errorCode = ("Exception occur while loading data");
                returnData = new List<CSATClientSentiment> { eData };
            }
            return returnData;
        }

        async Task<List<CSATClientSentiment>> getCSATClientSentimentData()
        {
            List<CSATClientSentiment> data = new List<CSATClientSentiment>();

            FilterJson filters = new FilterJson();

            var strFilters = JsonConvert.SerializeObject(filters, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            // The compact JSON text goes straight into the strFilters query value, so the filters
            // travel in the URL rather than in a request body.
            string url = BaseAddress + "/wservices/wsCSATService.asmx/getSentiment?strFilters=" + strFilters;

            HttpClient client = new HttpClient();
            // ConfigureAwait(false) only affects this method. The view model's own await still
            // resumes on its context, so its collection updates are unaffected.
            var response = await client.GetAsync(url).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                string strResponse = await response.Content.ReadAsStringAsync();
                // Only the exact text "[]" counts as no data. An empty array written any other way
                // deserializes to an empty list, indexing it below throws, and the wrapper reports
                // the generic loading error.
                if (strResponse == ("[]"))
                {
                    CSATClientSentiment eData = new CSATClientSentiment();
                    eData.errorCode = ("No valid data to be shown");
                    data.Add(eData);
                }
                else if (strResponse != ("Error"))
                {
                    List<CSATClientSentiment> jsonData = JsonConvert.DeserializeObject<List<CSATClientSentiment>>(strResponse);
                    // Only the first record is checked, and an "Invalid session ID" there replaces
                    // the whole reply with one error record.
                    if (!string.IsNullOrEmpty(jsonData[0].Error) && jsonData[0].Error == "Invalid session ID")
                    {
                        CSATClientSentiment eData = new CSATClientSentiment();
                        eData.errorCode = "Error session timeout. Please re-login and try again";
                        data.Add(eData);
                    }
                    else
                    {
                        data = jsonData;
                    }
                }
                else
                {
                    CSATClientSentiment eData = new CSATClientSentiment();
                    eData.errorCode = ("Error occur with web server. Please try again later");
                    data.Add(eData);
                }
            }
            else
            {
                CSATClientSentiment eData = new CSATClientSentiment();
                // A 500 status gets its own message, while any other failing status gets the same
                // text as a thrown exception.
                if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                {
                    eData.errorCode = ("Error with connection to server while retrieving data");
                }
                else
                {
                    eData.errorCode = ("Exception occur while loading data");
                }
                data.Add(eData);
            }

            return data;
        }
    }
}
