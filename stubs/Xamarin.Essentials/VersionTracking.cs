// Stands in for Xamarin.Essentials off a phone: VersionTracking; the installed app is version 1.0.0, the same as the
// default live and minimum versions in ApplicationProperties, so only a newer version from the server prompts an update.
namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        public static string CurrentVersion => "1.0.0";
    }
}
