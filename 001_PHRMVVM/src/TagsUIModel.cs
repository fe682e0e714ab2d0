
/*
 * Holds a tag's integer id, title and color string, with no validation.
 */
namespace PHR_MVVM
{
    public class TagsUIModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string color { get; set; }
    }
}
