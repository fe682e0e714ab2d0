namespace PHR_MVVM.Behaviors
{
    using Xamarin.Forms;

    /// <summary>
    /// a behaviors to help us remove Spaces from entry input.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Behavior{Xamarin.Forms.Entry}" />
    public class ReplaceSpacesValidationBehavior : Behavior<Entry>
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
            // Whitespace-only input is left alone, so a field holding only spaces is not
            // collapsed.
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                try
                {
                    var txt = (sender as Entry).Text;
                    // Loops until no double space is left, so any run of spaces becomes one space;
                    // for example five spaces become one.
                    while (txt.Contains("  "))
                    {
                        txt = txt.Replace("  ", " ");
                    }

                    (sender as Entry).Text = txt;
                }
                catch (System.Exception e)
                {
                    e.ToString();
                }
            }
        }
    }
}
