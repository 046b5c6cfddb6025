/*
 * Modal page for the service address, font sizes and currency-symbol switch: the constructor
 * copies CurrentSettings into the fields, and Save writes normalized values back to
 * CurrentSettings, persists each one with Preferences under its property name, then closes the
 * page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace ZenleRia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
    {
        public Settings()
        {
            InitializeComponent();

            this.btnSave.Clicked += this.BtnSave_Clicked;

            this.tbApiURL.Text = CurrentSettings.ApiURL;
            this.tbFontSizeGoodName.Text = CurrentSettings.FontSizeGoodName.ToString();
            this.tbFontSizeGoodPrice.Text = CurrentSettings.FontSizeGoodPrice.ToString();
            this.chbSymbolCurrency.On = CurrentSettings.IsSymbolCurrency;
        }

        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            // A blank address closes the page without saving any field, including the font sizes
            // and the switch.
            if (string.IsNullOrWhiteSpace(this.tbApiURL.Text))
            {
                await Navigation.PopModalAsync();
                return;
            }

            CurrentSettings.ApiURL = this.tbApiURL.Text.Replace("http://", string.Empty)
                                                    .Replace("https://", string.Empty);

            // TryParse leaves 0 on failure, so empty, non-numeric or "0" input falls back to 15,
            // while negative numbers pass through.
            _ = int.TryParse(this.tbFontSizeGoodName.Text, out int fontSizeGoodName);
            CurrentSettings.FontSizeGoodName = fontSizeGoodName == 0 ? 15 : fontSizeGoodName;

            _ = int.TryParse(this.tbFontSizeGoodPrice.Text, out int fontSizeGoodPrice);
            // The same fallback rule applies, with 65 as the default.
            CurrentSettings.FontSizeGoodPrice = fontSizeGoodPrice == 0 ? 65 : fontSizeGoodPrice;

            CurrentSettings.IsSymbolCurrency = this.chbSymbolCurrency.On;

            Preferences.Set(nameof(CurrentSettings.ApiURL), CurrentSettings.ApiURL);
            Preferences.Set(nameof(CurrentSettings.FontSizeGoodName), CurrentSettings.FontSizeGoodName);
            Preferences.Set(nameof(CurrentSettings.FontSizeGoodPrice), CurrentSettings.FontSizeGoodPrice);
            Preferences.Set(nameof(CurrentSettings.IsSymbolCurrency), CurrentSettings.IsSymbolCurrency);

            await Navigation.PopModalAsync();
        }
    }
}
