/*
 * Bindable question and answer items for a questionnaire. QuestionUI derives IsRadio from type and
 * uses it to choose an instruction Note. PerviousVisible, IsEnabled, IsChecked and IsEnable notify
 * bindings through Prism's SetProperty, while the data fields are plain.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.ObjectModel;
    using CustomActions.Common.Translation.Resx;
    using Prism.Mvvm;

    public class QuestionUI : BindableBase
    {
        public int id { get; set; }
        public string text { get; set; }
        public string type { get; set; }
        public bool required { get; set; }
        bool perviousVisible;
        public bool PerviousVisible {
            get => perviousVisible;
            set => SetProperty(ref perviousVisible , value);
        }
        bool _isEnabled;
        public bool IsEnabled {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled , value);
        }
        public string section_name { get; set; }
        /// <summary>
        /// Only the exact lowercase "radio" counts as single choice; any other type, including
        /// null, gives false.
        /// </summary>
        public bool IsRadio { get => type == "radio"; }
        /// <summary>
        /// Recomputed on each read. Because type raises no notification, a later change to it is
        /// not pushed to bindings of Note or IsRadio.
        /// </summary>
        public string Note { get => IsRadio ? Resource.SelectOneAnswer : Resource.SelectMultipleAnswers; }
        public ObservableCollection<AnswerUI> answers { get; set; }
    }

    public  class AnswerUI : BindableBase
    {
        bool isChecked;
        public bool IsChecked {
            get => isChecked;
            set => SetProperty(ref isChecked , value);
        }
        /// <summary>
        /// Answers start enabled, while IsChecked starts false.
        /// </summary>
        bool isEnable=true;
        public bool IsEnable {
            get => isEnable;
            set => SetProperty(ref isEnable , value);
        }

        public int id { get; set; }
        public string text { get; set; }
        public int score { get; set; }
    }
}
