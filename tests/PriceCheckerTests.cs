/*
 * xUnit tests that drive the price checker through a Phone harness: each test starts an App, feeds
 * it input strings, then looks up named views on whatever page is on top and checks their text,
 * font size, focus or picture. Good lookups go to a local Service, whose address each test stores
 * as the ApiURL preference before starting. The service barcode 12300321 leads to the Settings
 * page, and a second Start in the same test stands for a restart that reads what Settings saved.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Host;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using ZenleRia;

namespace ClientApps.Tests
{
    public class PriceCheckerTests
    {
        /// <summary>
        /// Body the fake service returns for the found good; the test compares its name, price and
        /// description with the labels on the page.
        /// </summary>
        const string Milk = "{\"ID\":7,\"PrintName\":\"Молоко\",\"Description\":\"Описание: пакет\",\"Barcode\":\"4600000000011\",\"PriceOut\":89.9,\"GoodImage\":{\"ImageData\":\"AQID\"}}";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test begins without the stored
        /// preferences file; File.Delete does nothing when the file is absent.
        /// </summary>
        public PriceCheckerTests() => File.Delete(Path.Combine(AppContext.BaseDirectory, "preferences.txt"));

        static Phone Start()
        {
            var phone = new Phone();
            phone.Start(() => new App());
            return phone;
        }

        /// <summary>
        /// Searches the page that is on top now, so after navigation the same name is looked up on
        /// the Settings page or on MainPage.
        /// </summary>
        static T View<T>(Phone phone, string name) where T : Element => phone.TopPage.FindByName<T>(name);

        /// <summary>
        /// The cast throws if the image holds a file source rather than a stream source; the bytes
        /// are copied into memory to count them because the stream may not report a length.
        /// </summary>
        static int PictureBytes(ImageSource source)
        {
            using var stream = ((StreamImageSource)source).Stream(CancellationToken.None).Result;
            using var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return (int)bytes.Length;
        }

        [Fact]
        public void StartShowsDefaultsFocusesBarcodeAndAppliesStoredFontSizes()
        {
            // Both sizes differ from the defaults, and 65 is the price default seen in the
            // Settings test, so the asserts prove the stored values were applied.
            Preferences.Set("FontSizeGoodName", 20);
            Preferences.Set("FontSizeGoodPrice", 70);

            var phone = Start();

            Assert.Equal("Не найден", View<Label>(phone, "lblGoodName").Text);
            Assert.Equal("0.00", View<Label>(phone, "lblPriceOut").Text);
            Assert.Equal("Описание: не найдено", View<Label>(phone, "lblDescription").Text);
            Assert.Equal("splash_image_logo.png", ((FileImageSource)View<Image>(phone, "imgGood").Source).File);
            Assert.Equal(20, View<Label>(phone, "lblGoodName").FontSize);
            Assert.Equal(70, View<Label>(phone, "lblPriceOut").FontSize);
            Assert.True(View<ExtendedEntry>(phone, "tbBarcode").IsFocused);
            Assert.False(phone.Keyboard.IsKeyboardVisible);
        }

        [Theory]
        [InlineData(true, "{0:C2}")]
        [InlineData(false, "{0:F2}")]
        public void ScannedBarcodeShowsTheGoodAndClearsTheField(bool symbolCurrency, string priceFormat)
        {
            // Only this path returns the good; any other request gets 404 with an empty body.
            using var service = new Service(path => path == "/api/goods/4600000000011/2" ? (200, Milk) : (404, ""));
            Preferences.Set("ApiURL", service.Address);
            Preferences.Set("IsSymbolCurrency", symbolCurrency);
            var phone = Start();

            phone.Input("4600000000011");

            Assert.Equal("Молоко", View<Label>(phone, "lblGoodName").Text);
            // Formatted under the current culture, so the expected text follows whatever culture
            // runs the test.
            Assert.Equal(string.Format(priceFormat, 89.9m), View<Label>(phone, "lblPriceOut").Text);
            Assert.Equal("Описание: пакет", View<Label>(phone, "lblDescription").Text);
            var picture = View<Image>(phone, "imgGood").Source;
            Assert.Equal(3, PictureBytes(picture));
            // A second read must give the same byte count, which shows the source hands out a
            // fresh stream each time.
            Assert.Equal(3, PictureBytes(picture));
            // The field is emptied and keeps focus, ready for the next scan.
            Assert.Equal("", View<ExtendedEntry>(phone, "tbBarcode").Text);
            Assert.True(View<ExtendedEntry>(phone, "tbBarcode").IsFocused);
        }

        [Theory]
        [InlineData(null, "4600000000099", "Не найден")]
        [InlineData(null, "4600000000035", "Не найден")]
        [InlineData("127.0.0.1:1", "4600000000099", "Не найден")]
        [InlineData("bad host", "4600000000099", "Указан не действительный URL адрес до веб-сервиса")]
        public void FailedLookupShowsNotFoundDefaults(string apiUrl, string barcode, string name)
        {
            using var service = new Service(path => path.EndsWith("/4600000000011/2") ? (200, Milk)
                : path.EndsWith("/4600000000035/2") ? (200, "null") : (404, ""));
            Preferences.Set("ApiURL", service.Address);
            var phone = Start();
            // A good is shown first, so the asserts prove that the failed lookup resets every
            // view.
            phone.Input("4600000000011");
            // Changing the setting after start sends only the next lookup to the new address; the
            // null rows keep the service address.
            if (apiUrl != null)
                CurrentSettings.ApiURL = apiUrl;

            phone.Input(barcode);

            Assert.Equal(name, View<Label>(phone, "lblGoodName").Text);
            // IsSymbolCurrency was never stored here, so the expected currency symbol is the
            // default, matching the switch being on in the Settings test.
            Assert.Equal(string.Format("{0:C2}", 0m), View<Label>(phone, "lblPriceOut").Text);
            Assert.Equal("Описание: не найдено", View<Label>(phone, "lblDescription").Text);
            Assert.Equal("splash_image_logo.png", ((FileImageSource)View<Image>(phone, "imgGood").Source).File);
        }

        [Fact]
        public void ServiceBarcodeOpensSettingsThatSaveAndSurviveARestart()
        {
            Preferences.Set("ApiURL", "old:1");
            Preferences.Set("FontSizeGoodName", 20);
            var phone = Start();

            phone.Input("12300321");

            Assert.IsType<Settings>(phone.TopPage);
            Assert.Equal("old:1", View<EntryCell>(phone, "tbApiURL").Text);
            Assert.Equal("20", View<EntryCell>(phone, "tbFontSizeGoodName").Text);
            Assert.Equal("65", View<EntryCell>(phone, "tbFontSizeGoodPrice").Text);
            Assert.True(View<SwitchCell>(phone, "chbSymbolCurrency").On);

            // Text of the form name=value fills the named cell and a bare name presses that
            // control.
            phone.Input("tbApiURL=https://127.0.0.1:5001");
            phone.Input("tbFontSizeGoodName=abc");
            phone.Input("tbFontSizeGoodPrice=0");
            phone.Input("chbSymbolCurrency=off");
            phone.Input("btnSave");

            Assert.IsType<MainPage>(phone.TopPage);
            Assert.Equal("", View<ExtendedEntry>(phone, "tbBarcode").Text);
            phone = Start();
            phone.Input("12300321");
            Assert.Equal("127.0.0.1:5001", View<EntryCell>(phone, "tbApiURL").Text);
            Assert.Equal("15", View<EntryCell>(phone, "tbFontSizeGoodName").Text);
            Assert.Equal("65", View<EntryCell>(phone, "tbFontSizeGoodPrice").Text);
            Assert.False(View<SwitchCell>(phone, "chbSymbolCurrency").On);
        }

        [Fact]
        public void BlankAddressClosesSettingsAndSavesNothing()
        {
            Preferences.Set("ApiURL", "old:1");
            var phone = Start();
            phone.Input("12300321");

            // An address of one space is expected to close Settings without storing any field, so
            // the font size typed next is lost too.
            phone.Input("tbApiURL= ");
            phone.Input("tbFontSizeGoodName=30");
            phone.Input("btnSave");

            Assert.IsType<MainPage>(phone.TopPage);
            Assert.Equal("old:1", Preferences.Get("ApiURL", ""));
            // 0 is the fallback passed to Get, which means no font size was stored.
            Assert.Equal(0, Preferences.Get("FontSizeGoodName", 0));
        }

        [Fact]
        public void KeyboardButtonShowsTheKeyboardAndMainPageFollowsItsHeight()
        {
            var phone = Start();

            phone.Input("btnKeyboard");

            Assert.True(phone.Keyboard.IsKeyboardVisible);
            Assert.True(View<ExtendedEntry>(phone, "tbBarcode").IsFocused);
            // Reads the private delegate behind the event by reflection; with no subscribers it is
            // null and the next line throws instead of failing an assert.
            var subscribers = (Delegate)typeof(OnScreenKeyboard).GetField(nameof(OnScreenKeyboard.KeyboardHeightChanged), BindingFlags.Instance | BindingFlags.NonPublic).GetValue(phone.Keyboard);
            Assert.Contains(subscribers.GetInvocationList(), handler => handler.Target == phone.TopPage);
        }

        [Fact]
        public void TapOnThePictureFocusesTheBarcodeField()
        {
            var phone = Start();
            var barcode = View<ExtendedEntry>(phone, "tbBarcode");
            // Focus is removed first so that only the tap can restore it.
            barcode.Unfocus();
            Assert.False(barcode.IsFocused);

            phone.Input("imgGood");

            Assert.True(barcode.IsFocused);
        }
    }
}
