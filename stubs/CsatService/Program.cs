// Stand-in for the CSAT web service that SimpleSample's WebClient calls, run on the SDK's own web
// server: getSentiment groups the feedback records of feedback.csv (country, region, class, closed,
// happy) by country, region and class, keeping only the regions and countries that the filter names.
using System.Text.Json;

var records = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "feedback.csv")).Skip(1).Select(line => line.Split(',')).ToList();

var app = WebApplication.Create(args);
app.MapGet("/wservices/wsCSATService.asmx/getSentiment", (string strFilters) =>
{
    Filter filter;
    try
    {
        filter = JsonSerializer.Deserialize<Filter>(strFilters);
    }
    catch (JsonException)
    {
        filter = null;
    }
    if (filter == null)
        return Results.Text("Error");
    if (string.IsNullOrEmpty(filter.SessionID))
        return Results.Text("[{\"Error\":\"Invalid session ID\"}]", "application/json");

    var rows = records
        .Where(r => (filter.Country is not { Length: > 0 } || filter.Country.Contains(r[0]))
                 && (filter.RegionName is not { Length: > 0 } || filter.RegionName.Contains(r[1])))
        .GroupBy(r => (Country: r[0], Region: r[1], Class: r[2]))
        .Select(g => new Dictionary<string, object>
        {
            ["GDC/Country1"] = g.Key.Country,
            ["RegionName"] = g.Key.Region,
            ["Class"] = g.Key.Class,
            ["Happy_Closed"] = g.Count(r => r[3] == "1" && r[4] == "1"),
            ["Feedback_Closed"] = g.Count(r => r[3] == "1"),
        });
    return Results.Json(rows);
});
app.Run();

record Filter(string SessionID, string[] RegionName, string[] Country);
