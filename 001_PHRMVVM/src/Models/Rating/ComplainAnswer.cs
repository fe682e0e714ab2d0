/*
 * Checkable answer options for rating forms: complaint reasons and non-attendance reasons, each
 * keyed by an enum Id.
 */
using CustomActions.Common;

namespace PHR_MVVM.Models.Rating
{
    public class ComplainAnswerClass : BaseModel
    {
        private bool _isChecked;
        public ComplainReason Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Only ComplainAnswerClass routes IsChecked through SetProperty; DidnotAttandClass is not
        /// a BaseModel and uses a plain auto-property.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }
    }


    public class DidnotAttandClass
    {
        public DidnotAttandReason Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
    }
}
