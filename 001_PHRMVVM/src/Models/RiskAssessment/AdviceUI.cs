/*
 * Advice item whose lowercase fields are plain, while AdviceId raises change notifications through
 * Prism's SetProperty.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    using Prism.Mvvm;

    public class AdviceUI : BindableBase
    {
        public int id { get; set; }
        public string advice { get; set; }
        public string type { get; set; }
        public string type_image { get; set; }
       

        int adviceId;
        public int AdviceId { get => adviceId; set => SetProperty(ref adviceId, value); }
    }
}
