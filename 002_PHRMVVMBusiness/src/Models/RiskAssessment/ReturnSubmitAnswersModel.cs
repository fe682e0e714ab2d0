/*
 * Holds contact details returned after answers are submitted; age and gender are typed object, so
 * their form is not fixed.
 */
namespace PHR_MVVM.Business.Models.RiskAssessment
{
    public class ReturnSubmitAnswersModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public object age { get; set; }
        public object gender { get; set; }
    }
}
