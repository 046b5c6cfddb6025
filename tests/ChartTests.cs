/*
 * Runs SimpleSample's App on the console Phone host against a Service that answers each request
 * with the status and body its lambda returns, then reads the chart back as text. One test checks
 * how records are summed and stacked per region and which query the app sends. The theory checks
 * that each answer that is not data becomes a single error record and an empty chart.
 */
using System.Threading.Tasks;
using Host;
using SimpleSample;
using Xunit;

namespace ClientApps.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// BaseAddress is static, so it must be set before the app starts. Start returns only after
        /// the app has finished with what its start began, so Chart reads the loaded data.
        /// </summary>
        static string Chart(Service service)
        {
            WebClient.BaseAddress = "http://" + service.Address;
            var phone = new Phone();
            phone.Start(() => new App());
            return phone.Chart();
        }

        static string Record(string region, string type, double happy) =>
            $"{{\"GDC/Country1\":\"X\",\"RegionName\":\"{region}\",\"Class\":\"{type}\",\"Happy_Closed\":{happy},\"Feedback_Closed\":9}}";

        [Fact]
        public void ChartStacksHappyClosedPerRegionWithHeadroomAndTotals()
        {
            string records = "[" + string.Join(",",
                Record("Americas", "Professional Excellence", 3), Record("Americas", "Technical Excellence", 1),
                Record("Americas", "Swift response", 2), Record("Asia Pacific", "Technical Excellence", 4),
                Record("Australia", "Swift response", 0), Record("Europe", "Professional Excellence", 1),
                Record("Europe", "Professional Excellence", 2), Record("Europe", "Swift response", 5),
                Record("Latin America", "Swift response", 1)) + "]";
            using var service = new Service(path => (200, records));

            string chart = Chart(service);

            // Europe's two Professional Excellence records add up to 3, and Australia gets no
            // column. The 9.2 is interpolated so it is formatted in the same culture as Chart(),
            // and \r is removed because Chart() joins lines with Environment.NewLine.
            Assert.Equal(string.Join("\n",
                $"axis: 0 .. {9.2}",
                "AM: 3 + 1 + 2, label 6",
                "AP: 0 + 4 + 0, label 4",
                "EU: 3 + 0 + 5, label 8",
                "Latin America: 0 + 0 + 1, label 1"), chart.Replace("\r", ""));
            Assert.StartsWith("/wservices/wsCSATService.asmx/getSentiment?strFilters={\"Default\":\"true\",\"filterType\":\"Regional\",\"UserID\":3,\"SessionID\":\"YOUR_SESSION_ID\"}", service.Requests[0]);
        }

        [Theory]
        [InlineData(200, "[]", "No valid data to be shown")]
        [InlineData(200, "Error", "Error occur with web server. Please try again later")]
        [InlineData(200, "[{\"Error\":\"Invalid session ID\"}]", "Error session timeout. Please re-login and try again")]
        [InlineData(500, "", "Error with connection to server while retrieving data")]
        [InlineData(404, "", "Exception occur while loading data")]
        [InlineData(200, "<html></html>", "Exception occur while loading data")]
        public async Task AnswerThatIsNotDataGivesAnErrorRecordAndAnEmptyChart(int status, string body, string error)
        {
            using var service = new Service(path => (status, body));
            WebClient.BaseAddress = "http://" + service.Address;

            var records = await new WebClient().getCSATClientSentimentDataAsync();

            Assert.Equal(error, Assert.Single(records).errorCode);
            Assert.Equal("chart: empty", Chart(service));
        }
    }
}
