namespace ZenleRia
{
    /// <summary>
    /// Текущие настройки приложения, хранятся в Preferences
    /// </summary>
    public static class CurrentSettings
    {
        public static string ApiURL { get; set; }
        public static int FontSizeGoodName { get; set; }
        public static int FontSizeGoodPrice { get; set; }
        public static bool IsSymbolCurrency { get; set; }
    }
}
