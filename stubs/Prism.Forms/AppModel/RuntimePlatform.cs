// Stand-in for Prism's RuntimePlatform enum (Prism.AppModel), written from the app's use: its name compared with Device.RuntimePlatform.
namespace Prism.AppModel
{
    public enum RuntimePlatform
    {
        Android
    }
}
