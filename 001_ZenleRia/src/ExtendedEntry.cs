using Xamarin.Forms;

namespace ZenleRia
{
    /// <summary>
    /// Поле ввода, которое может не показывать экранную клавиатуру при получении фокуса
    /// </summary>
    public class ExtendedEntry : Entry
    {
        public static readonly BindableProperty ShowVirtualKeyboardOnFocusProperty =
            BindableProperty.Create(nameof(ShowVirtualKeyboardOnFocus), typeof(bool), typeof(ExtendedEntry), true);

        public bool ShowVirtualKeyboardOnFocus
        {
            get => (bool)GetValue(ShowVirtualKeyboardOnFocusProperty);
            set => SetValue(ShowVirtualKeyboardOnFocusProperty, value);
        }

        /// <summary>
        /// Устанавливает фокус на поле и показывает экранную клавиатуру
        /// </summary>
        public void ShowKeyboard()
        {
            Focus();
            DependencyService.Get<IVirtualKeyboard>().ShowKeyboard();
        }
    }
}
