/*
 * Shows MainPage in a NavigationPage, handing it the registered keyboard service.
 */
using Xamarin.Forms;

namespace ZenleRia
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new MainPage(DependencyService.Get<ISoftwareKeyboardService>()));
        }
    }
}
