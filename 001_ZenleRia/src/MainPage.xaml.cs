using ZenleRia.Models;
using ZenleRia.Services;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZenleRia
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// The entry that focus is sent back to. Entry_Focused, the keyboard button and
        /// MainPage_Appearing set it, and Control_Focused and OnTapped call Focus on it, so those
        /// handlers expect it to be set before they run.
        /// </summary>
        ExtendedEntry _currententry = null;
        ISoftwareKeyboardService _softwarekeyboardservice = null;

        /// <summary>
        /// One lookup service per page; GetGood uses it for every scanned barcode.
        /// </summary>
        GoodsService goodsService = new GoodsService();

        public MainPage(ISoftwareKeyboardService softwarekeyboardservice)
        {
            // Settings are read from Preferences before the page is built. The defaults are an
            // empty URL, name font 15, price font 65 and the currency symbol on; the two font
            // sizes are applied to the labels at the end of the constructor.
            CurrentSettings.ApiURL = Preferences.Get("ApiURL", string.Empty);
            CurrentSettings.FontSizeGoodName = Preferences.Get("FontSizeGoodName", 15);
            CurrentSettings.FontSizeGoodPrice = Preferences.Get("FontSizeGoodPrice", 65);
            CurrentSettings.IsSymbolCurrency = Preferences.Get("IsSymbolCurrency", true);

            InitializeComponent();

            _softwarekeyboardservice = softwarekeyboardservice;
            _softwarekeyboardservice.KeyboardHeightChanged += _softwarekeyboardservice_KeyboardHeightChanged;

            // Whenever the barcode field gains focus, Entry_Focused records it as the current
            // entry.
            tbBarcode.Focused += Entry_Focused;

            NavigationPage.SetHasNavigationBar(this, false);
            tbBarcode.Completed += TbBarcode_Completed;
            btnKeyboard.Clicked += BtnKeyboard_Clicked;

            // If the image or the main layout takes focus, Control_Focused hands it straight back
            // to the current entry, so typed or scanned input keeps reaching the text field.
            imgGood.Focused += Control_Focused;
            slMain.Focused += Control_Focused;

            Appearing += MainPage_Appearing;

            imgGood.Source = "splash_image_logo.png";

            lblGoodName.FontSize = CurrentSettings.FontSizeGoodName;
            lblPriceOut.FontSize = CurrentSettings.FontSizeGoodPrice;
        }

        async void OnTapped(object sender, EventArgs e)
        {
            // After a 100 ms pause, the work moves to a pool thread. Focus itself is posted back
            // to the main thread, because UI calls are not made from the pool thread.
            await Task.Delay(100);

            await Task.Run(() =>
            {
                // UI-код надо выполнить в главном потоке
                Device.BeginInvokeOnMainThread(() =>
                {
                    _currententry.Focus();

                    Task.Delay(100).Wait();
                });
            });
        }

        private void Control_Focused(object sender, FocusEventArgs e)
        {
            _currententry.Focus();
        }

        /// <summary>
        /// Callback метод события нажатия на кнопку "Клавиатура"
        /// </summary>
        private void BtnKeyboard_Clicked(object sender, EventArgs e)
        {
            // The current entry is set before the keyboard is shown, so later focus redirects
            // target the barcode field.
            _currententry = tbBarcode;
            _currententry.ShowKeyboard();
        }

        private void _softwarekeyboardservice_KeyboardHeightChanged(object sender, SoftwareKeyboardEventArgs e)
        {
            if (e.KeyboardHeight == 0)
            {
            }
            else
            {
            }
        }

        /// <summary>
        /// Метод события возникает при открытии страницы UI
        /// </summary>
        private void MainPage_Appearing(object sender, EventArgs e)
        {
            // Appearing fires each time the page is shown, including on return from the modal
            // settings page, so the barcode field gets focus again.
            _currententry = tbBarcode;
            _currententry.Focus();
        }

        /// <summary>
        /// Метод события происходит при закрытии ввода штрихкода в поле ввода штрихкода
        /// </summary>
        private async void TbBarcode_Completed(object sender, EventArgs e)
        {
            if (tbBarcode.Text == "12300321") // вход в настройки выполняется по определенному штрихкоду (такой штрих код - для теста)
            {
                await Navigation.PushModalAsync(new Settings()); // Переход на страницу настроек
                tbBarcode.Text = string.Empty; // А тут очищаем поле ввода штрих кода
                tbBarcode.Focus();             // Устанавливаем фокус на это поле ввода
                return;
            }

            // The lookup is awaited first; the field is cleared and refocused only after the
            // labels and image are updated.
            await GetGood(tbBarcode.Text);

            tbBarcode.Text = string.Empty; // очищаем поле ввода штрих кода
            tbBarcode.Focus();  // Устанавливаем фокус на это поле ввода
        }

        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            _currententry = sender as ExtendedEntry;
        }

        public async Task GetGood(string barcode)
        {
            try
            {
                var good = await goodsService.Get(barcode);

                // A missing good is only logged here, and execution goes on to the display code
                // below.
                if (good == null || good.ID == 0)
                    AppLog.MessageInfo($"Товар со штрихкодом [{barcode}] не найден.");

                lblGoodName.Text = good.PrintName ?? "";

                // With the symbol setting on, C2 formats the price as currency in the current
                // culture; otherwise F2 gives a plain two-decimal number, so 12.5 becomes "12.50"
                // with the culture's decimal separator.
                if (CurrentSettings.IsSymbolCurrency)
                    lblPriceOut.Text = string.Format("{0:C2}", good.PriceOut);
                else
                    lblPriceOut.Text = string.Format("{0:F2}", good.PriceOut);

                lblDescription.Text = good.Description;

                if (good.GoodImage != null && good.GoodImage.ImageData != null)
                {
                    byte[] image = good.GoodImage.ImageData;
                    // The image bytes are captured in a local, and the factory wraps them in a new
                    // MemoryStream each time it is invoked.
                    imgGood.Source = ImageSource.FromStream(() => new MemoryStream(image));
                }
                else
                {
                    // With no image data, the startup logo is shown instead.
                    imgGood.Source = "splash_image_logo.png";
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its message. Fields set before the failure keep
                // their new values, and the rest keep the previous ones.
                AppLog.MessageInfo($"Метод [GetGood]. {ex.Message}");
            }
        }
    }
}
