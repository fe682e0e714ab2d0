namespace PHR_MVVM.Business.Models.InnerPage
{
    /// <summary>
    /// A record or reminder type offered for manual entry.
    /// </summary>
    public class MedicalRecordTypes
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string EntityName { get; set; }
    }
}
