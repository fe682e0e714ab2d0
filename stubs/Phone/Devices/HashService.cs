// Stands in for the native IHashService (Android SMS retriever): no SMS reader here; counts the starts, and the app hash is a fixed plain value.
using PHR_MVVM.Interfaces;

namespace Phone
{
    public sealed class HashService : IHashService
    {
        public int Started { get; private set; }

        public void StartSmsRetriverReciever() => Started++;

        public string GenerateHashKey() => "PhoneHash01";
    }
}
