using Xamarin.Forms;

namespace SimpleSample
{
	public class App : Application
	{
		public App()
		{
			// The colour of the data labels (DynamicResource textColor in MainPage.xaml).
			Resources["textColor"] = Color.Black;
			MainPage = new MainPage();
		}
	}
}
