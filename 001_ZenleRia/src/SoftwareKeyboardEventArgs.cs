/*
 * Event data holding a keyboard height, fixed at construction, for KeyboardHeightChanged.
 */
using System;

namespace ZenleRia
{
    public class SoftwareKeyboardEventArgs : EventArgs
    {
        public int KeyboardHeight { get; private set; }
        public SoftwareKeyboardEventArgs(int keyboardheight)
        {
            this.KeyboardHeight = keyboardheight;
        }
    }
} 
