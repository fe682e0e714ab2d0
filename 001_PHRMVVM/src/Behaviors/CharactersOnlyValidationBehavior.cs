namespace PHR_MVVM.Behaviors
{
    using Xamarin.Forms;

    /// <summary>
    /// a Behaviors to help us Validate entry's input is characters only.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Behavior{Xamarin.Forms.Entry}" />
    public class CharactersOnlyValidationBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Implemented to perform actions when the <see cref="T:Xamarin.Forms.Behavior`1"></see> is detached from the <see cref="T:Xamarin.Forms.BindableObject"></see>.
        /// </summary>
        /// <param name="entry">The attached object.</param>
        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// Called when [entry text changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Empty or whitespace-only input skips validation, so clearing the field is always
            // allowed.
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                try
                {
                    // Text must start with an Arabic or Latin letter; later characters may also be
                    // hyphens or underscores. Arabic-Indic digits are left out of the allowed
                    // ranges.
                    if (!System.Text.RegularExpressions.Regex.Match((sender as Entry).Text, @"^[\u0600-\u065F\u066A-\u06EF\u06FA-\u06FFa-zA-Z]+[\u0600-\u065F\u066A-\u06EF\u06FA-\u06FFa-zA-Z-_]*$", System.Text.RegularExpressions.RegexOptions.None).Success)
                    {
                        (sender as Entry).Text = (sender as Entry).Text.Replace(args.NewTextValue, args.OldTextValue);
                    }
                }
                catch (System.Exception e)
                {
                    // Any exception, such as a null sender, is swallowed so typing never crashes
                    // the page.
                    e.ToString();
                }
            }
        }
    }
}
