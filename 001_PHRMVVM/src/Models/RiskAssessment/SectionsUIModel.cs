/*
 * Section result with its questions, advices and averages. It places safe_avg into risk, moderate
 * or normal bands to choose a colour, a label and an image name.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.Generic;
    using CustomActions.Common.Translation.Resx;
    using Prism.Mvvm;
    using Xamarin.Forms;

    public class SectionsUIModel : BindableBase
    {
        public int id { get; set; }

        public string title { get; set; }

        public List<QuestionsUIModel> questions { get; set; }

        bool isExpand;
        public bool IsExpand
        {
            get => isExpand;
            set => SetProperty(ref isExpand, value);
        }

        public bool isDone { get; set; }

        public float safe_avg { get; set; }

        public float risk_avg { get; set; }

        /// <summary>
        /// Bands: 0 to 33 is risk, above 33 up to 66 is moderate, and above 66 is normal. For
        /// example, 50 gives orange, Moderate and "ModerateRisk". A negative value matches no band,
        /// so the chained checks below fall through to green and Normal.
        /// </summary>
        public bool IsModerate { get => safe_avg > 33 && safe_avg <= 66; }
        public bool IsRisk { get => safe_avg >= 0 && safe_avg <= 33; }
        public bool IsNomral { get => safe_avg > 66; }

        /// <summary>
        /// Reads RedColor, OrangeColor or GreenColor from the application resources on each access.
        /// </summary>
        public Color SectionFrameColor { get => IsRisk ? (Color)Application.Current.Resources["RedColor"] : IsModerate ? (Color)Application.Current.Resources["OrangeColor"] : (Color)Application.Current.Resources["GreenColor"]; }

        public string SectionDegree { get => IsRisk ? Resource.Risk : IsModerate ? Resource.Moderate : Resource.Normal; }

        public string SectionImage { get => IsRisk ? "HighRisk" : IsModerate ? "ModerateRisk" : "NormalRisk"; }

        public List<AdvicesUIModel> advices { get; set; }
    }
}
