namespace PHR_MVVM.Interfaces
{
    /// <summary>
    /// Keyboard Helper that hide then the app enter background mode by Dependency Service.
    /// </summary>
    public interface IKeyboardHelper
    {
        /// <summary>
        /// keyboard Helper that hide then the app enter background mode.
        /// </summary>
        void HideKeyboard();
    }
}
