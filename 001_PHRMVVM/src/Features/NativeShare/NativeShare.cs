/*
 * Wraps the Xamarin.Essentials share API: text parts are joined into one message, or an image file
 * is shared with a title built from the texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PHR_MVVM.Features.NativeShare
{
    /// <summary>
    /// Hands a text, or an image with its texts, to the phone's share sheet.
    /// </summary>
    public class NativeShare
    {
        public static NativeShare Instasnce { get; } = new NativeShare();

        /// <summary>
        /// Null and empty parts are dropped and repeats removed before joining by newlines; title
        /// "A", subtitle "A", text "B" gives "A" and "B" on two lines.
        /// </summary>
        public Task ShareWithText(string title, string subtitle, string text, string subject) =>
            Share.RequestAsync(string.Join(Environment.NewLine, new[] { title, subtitle, text, subject }.Where(s => !string.IsNullOrEmpty(s)).Distinct()));

        /// <summary>
        /// Only Item1 of each tuple goes into the title, after title and subtitle; image is passed
        /// to ShareFile as a file path.
        /// </summary>
        public Task ShareMultipleImageWithText(string title, string subtitle, List<Tuple<string, string>> texts, string image) =>
            Share.RequestAsync(new ShareFileRequest { Title = string.Join(Environment.NewLine, new[] { title, subtitle }.Concat(texts.Select(t => t.Item1))), File = new ShareFile(image) });
    }
}
