/*
 * Contract exposing keyboard height-change notifications and whether the keyboard is visible.
 */
using System;

namespace ZenleRia
{
    public interface ISoftwareKeyboardService
    {
        event EventHandler<SoftwareKeyboardEventArgs> KeyboardHeightChanged;
        bool IsKeyboardVisible { get; }
    }
}
