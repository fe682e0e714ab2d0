// Stands in for the native IKeyboardHelper: there is no soft keyboard to hide; counts the calls.
using PHR_MVVM.Interfaces;

namespace Phone
{
    public sealed class KeyboardHelper : IKeyboardHelper
    {
        public int Count { get; private set; }

        public void HideKeyboard() => Count++;
    }
}
