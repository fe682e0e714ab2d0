/*
 * Pairs a Deleted flag with a record count, both plain settable values.
 */
namespace PHR_MVVM.Models.InnerPage
{
    public class DeleteInnerPageReturn
    {
        public bool Deleted { get; set; }
        public int NoOfRecord { get; set; }
    }
}
