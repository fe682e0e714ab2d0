namespace PHR_MVVM.Enumerations.LoadingOverLay
{
    /// <summary>
    /// Loading Indicator (Over Lay).
    /// </summary>
    public enum LoadingOverLayAreaEnum
    {
        /// <summary>
        /// Show Loading Over Lay to the whole screen.
        /// </summary>
        Screen,

        /// <summary>
        /// Show Loading Over Lay just to the content.
        /// </summary>
        Content,
    }
}
