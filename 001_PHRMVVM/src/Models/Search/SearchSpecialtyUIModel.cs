/*
 * Specialty search result with an ID, name, icon, image path and search text, all plain
 * properties.
 */
namespace PHR_MVVM.Models.Search
{
    public class SearchSpecialtyUIModel
    {
        public long SpecialtyID { get; set; }

        public string SpecialtyName { get; set; }

        public string ItemIcon { get; set; }

        public string ImagePath { get; set; }
        public string SearchTextUI { get; set; }
    }
}
