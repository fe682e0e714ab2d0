namespace PHR_MVVM.Features.NativeShare
{
    /// <summary>
    /// A rated appointment to share: its title, subtitle, the comment and the provider's image.
    /// </summary>
    public class ItemAppointmentRating
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string CommentText { get; set; }
        public string ProviderImage { get; set; }
    }
}
