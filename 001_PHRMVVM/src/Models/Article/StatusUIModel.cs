/*
 * A status string paired with its accompanying message.
 */
namespace PHR_MVVM.Models.Article
{
    public class StatusUIModel
    {
        public string status { get; set; }
        public string message { get; set; }
    }
}
