/*
 * Paging metadata for a list response: totals, page size, current page and next page link.
 */
namespace PHR_MVVM.Models.Article
{
    public class Pagination
    {
        public int total { get; set; }
        public int count { get; set; }
        public int per_page { get; set; }
        public int current_page { get; set; }
        public int total_pages { get; set; }
        public object next_page_url { get; set; }
    }
}
