/*
 * Contract with two calls that show or hide an on-screen keyboard.
 */
namespace ZenleRia
{
    public interface IVirtualKeyboard
    {
        void ShowKeyboard();
        void HideKeyboard();
    }
}
