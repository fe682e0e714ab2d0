using System;
using CustomActions.Common.Translation.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomActions.Common.Translation
{
    /// <summary>
    /// XAML {Translate Key}: the text of Key in Resource.Culture, or the key itself when the
    /// resources have no such entry. The service provider is not used, so code may pass null.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider) => GetText(Text);

        public static string GetText(string key) =>
            Resource.ResourceManager.GetString(key, Resource.Culture) ?? key;
    }
}
