/*
 * Response to adding a comment: status fields plus the new comment.
 */
namespace PHR_MVVM.Business.Models.DTOs.Article
{
    public class CommentAddedModel : StatusModel
    {
        public DetailsOfComment data { get; set; }
    }
}
