// Stands in for Plugin.Badge: the app icon's badge count, recorded.
namespace Plugin.Badge
{
    public class BadgeImplementation
    {
        public int Count { get; private set; }

        public void SetBadge(int badgeNumber) => Count = badgeNumber;

        public void ClearBadge() => Count = 0;
    }

    public static class CrossBadge
    {
        public static BadgeImplementation Current { get; } = new BadgeImplementation();
    }
}
