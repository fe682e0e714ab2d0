namespace CustomActions.Common.Language
{
    /// <summary>The app's languages, named by their two-letter codes.</summary>
    public enum Language { ar, en }
}
