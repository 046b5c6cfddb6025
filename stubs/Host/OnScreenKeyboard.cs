// Part of the console host that stands in for the phone: its on-screen keyboard.
using System;
using ZenleRia;

namespace Host
{
    public class OnScreenKeyboard : IVirtualKeyboard, ISoftwareKeyboardService
    {
        const int Height = 280;

        public event EventHandler<SoftwareKeyboardEventArgs> KeyboardHeightChanged;

        public bool IsKeyboardVisible { get; private set; }

        public void ShowKeyboard()
        {
            IsKeyboardVisible = true;
            KeyboardHeightChanged?.Invoke(this, new SoftwareKeyboardEventArgs(Height));
        }

        public void HideKeyboard()
        {
            IsKeyboardVisible = false;
            KeyboardHeightChanged?.Invoke(this, new SoftwareKeyboardEventArgs(0));
        }
    }
}
