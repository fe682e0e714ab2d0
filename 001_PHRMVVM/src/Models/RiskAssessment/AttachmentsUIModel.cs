/*
 * Attachment that holds lists of image and video strings.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
  using System.Collections.Generic;
  public class AttachmentsUIModel
  {
    public List<string> images { get; set; }

    public List<string> video { get; set; }

    /// <summary>
    /// Walks the images list and keeps the last entry, returning string.Empty when the list is
    /// empty. images must be non-null before this is read.
    /// </summary>
    public string ImageOfArticle { get
{
        string ImageOfArticle1 = string.Empty;
        foreach (var namesArticle in images)
        {
             ImageOfArticle1 = namesArticle.ToString();
        }

        return ImageOfArticle1;

} }
  }
}
