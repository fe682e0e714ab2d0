// Stand-in for Prism's Unity application (Prism.Unity): PrismApplicationBase over the Unity container.
namespace Prism.Unity
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }
    }
}
