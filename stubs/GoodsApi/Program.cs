// Stand-in for the goods web API that ZenleRia's GoodsService calls, run on the SDK's own web
// server: GET /api/goods/{barcode}/{priceGroupId} answers the good of goods.json with that
// barcode, its price in that price group and the bytes of its picture; an unknown barcode gets 404.
using System.Text.Json;

var goods = JsonSerializer.Deserialize<List<GoodRecord>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "goods.json")));

var app = WebApplication.Create(args);
app.MapGet("/api/goods/{barcode}/{priceGroupId:int}", (string barcode, int priceGroupId) =>
{
    var good = goods.FirstOrDefault(g => g.Barcode == barcode);
    if (good == null)
        return Results.NotFound();
    return Results.Json(new
    {
        good.ID,
        good.PrintName,
        good.Description,
        good.Barcode,
        PriceOut = good.Prices.GetValueOrDefault(priceGroupId),
        GoodImage = good.Picture == null ? null : new { ImageData = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, good.Picture)) },
    });
});
app.Run();

record GoodRecord(int ID, string PrintName, string Description, string Barcode, Dictionary<int, decimal> Prices, string Picture);
