namespace PHR_MVVM.Behaviors
{
    using Xamarin.Forms;

    /// <summary>
    /// a Behaviors to help us Validate entry's input is characters only without special characters.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Behavior{Xamarin.Forms.Entry}" />
    public class CharNoSpecialValidationBehavior : Behavior<Entry>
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
            // Everything below runs inside the try, so a failure here leaves the text as typed.
            try
            {
                if (!string.IsNullOrEmpty(args.NewTextValue))
                {
                    // The first character may be a letter, digit, whitespace or one of the listed
                    // symbols. The rest may contain only letters, digits, hyphen, underscore and
                    // "@". Inside the class, ".-;" is a range that also admits the characters
                    // between them.
                    if (!System.Text.RegularExpressions.Regex.Match((sender as Entry).Text, @"^[\u0600-\u065F\u066A-\u06EF\u06FA-\u06FFa-zA-Z0-9\|!#$%&/()=?»«@£§€{}.-;'<>_,\s]+[\u0600-\u065F\u066A-\u06EF\u06FA-\u06FFa-zA-Z-_0-9@]*$", System.Text.RegularExpressions.RegexOptions.None).Success)
                    {
                        (sender as Entry).Text = (sender as Entry).Text.Replace(args.NewTextValue, args.OldTextValue);
                    }
                    else if ((sender as Entry).Text.Contains("  "))
                    {
                        (sender as Entry).Text = (sender as Entry).Text.Replace("  ", " ");
                    }
                }
            }
            catch (System.Exception e)
            {
                // Failures are ignored on purpose so the entry keeps working.
                e.ToString();
            }
        }
    }
}
