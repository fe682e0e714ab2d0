// Stands in for the native IPushCancel (clears the app's shown notifications): counts the calls.
using PHR_MVVM.Interfaces;

namespace Phone
{
    public sealed class PushCancel : IPushCancel
    {
        public int Count { get; private set; }

        public void CancelPush() => Count++;
    }
}
