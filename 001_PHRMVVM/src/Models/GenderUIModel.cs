namespace PHR_MVVM.Models
{
    /// <summary>
    /// A gender option for pickers.
    /// </summary>
    public class GenderUIModel : BaseModel
    {
        public int GenderID { get; set; }
        public string GenderName { get; set; }
    }
}
