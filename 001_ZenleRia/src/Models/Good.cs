/*
 * Product record whose defaults double as the not-found result that GoodsService returns on any
 * failure; the image holds raw bytes.
 */
namespace ZenleRia.Models
{
    public class Good
    {
        public int ID { get; set; } = 0;
        public string PrintName { get; set; } = "Не найден";
        public string Description { get; set; } = "Описание: не найдено";
        public string Barcode { get; set; } = string.Empty;
        public decimal PriceOut { get; set; } = 0;

        public GoodImage GoodImage { get; set; }
    }

    public class GoodImage
    {
        public byte[] ImageData { get; set; }
    }
}
