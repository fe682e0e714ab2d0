namespace PHR_MVVM.Behaviors
{
    using Xamarin.Forms;

    /// <summary>
    /// a behaviors to help us create verification code entry.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Behavior{Xamarin.Forms.Entry}" />
    internal class VerificationCodeBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Handles the TextChanged event of the Entry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the entry to a single character: a new keystroke replaces the old one instead
            // of adding to it.
            if (sender != null)
            {
                var entry = sender as Entry;

                if (!string.IsNullOrEmpty(entry.Text))
                {
                    var newString = e?.NewTextValue;
                    var oldString = e?.OldTextValue;

                    // Empty old text or a deletion keeps the new text as it is.
                    if (string.IsNullOrEmpty(oldString) || (oldString.Length > newString.Length))
                    {
                        entry.Text = newString;
                    }
                    else
                    {
                        // Removes the old character and keeps the new one, for example old "3" and
                        // new "37" gives "7". When the old text is not found, the first character
                        // is removed.
                        var index = newString.IndexOf(oldString);
                        if (index < 0)
                        {
                            index = 0;
                        }

                        // Setting Text raises TextChanged again with the new text shorter than the
                        // old, so the first branch ends the recursion.
                        entry.Text = newString.Remove(index, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Implemented to perform actions when the <see cref="T:Xamarin.Forms.Behavior`1" /> is detached from the <see cref="T:Xamarin.Forms.BindableObject" />.
        /// </summary>
        /// <param name="entry">The attached object.</param>
        protected override void OnDetachingFrom(BindableObject entry)
        {
            base.OnDetachingFrom(entry);
        }
    }
}
