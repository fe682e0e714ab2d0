/*
 * A Frame-based XAML control that exposes a header string, an adding flag and a collection of
 * action models as bindable properties, so a hosting page can set them directly or bind them to a
 * view model. Each property wrapper only forwards to GetValue and SetValue on its
 * BindableProperty, so bound values and values set in code share one store.
 */
using PHR_MVVM.Theme;
using PHR_MVVM.Views.CareCalendar.ContentViews;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionListSheet : Frame
    {
        public ActionListSheet()
        {
            // Builds the element tree from this class's compiled XAML.
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to an empty string, so an unset header reads as blank rather than null.
        /// </summary>
        public static BindableProperty HeaderPopUPProperty = BindableProperty.Create(
            propertyName: nameof(HeaderPopUP),
            returnType: typeof(string),
            declaringType: typeof(ActionListSheet),
            defaultValue: string.Empty);

        public string HeaderPopUP
        {
            get { return (string)GetValue(HeaderPopUPProperty); }
            set { SetValue(HeaderPopUPProperty, value); }
        }

        public static BindableProperty IsAddingActionProperty = BindableProperty.Create(
           propertyName: nameof(IsAddingAction),
           returnType: typeof(bool),
           declaringType: typeof(ActionListSheet),
           defaultValue: false);

        public bool IsAddingAction
        {
            get { return (bool)GetValue(IsAddingActionProperty); }
            set { SetValue(IsAddingActionProperty, value); }
        }

        /// <summary>
        /// Defaults to null, so code reading ActionCollection must allow for no list having been
        /// supplied.
        /// </summary>
        public static BindableProperty ActionCollectionProperty = BindableProperty.Create(
          propertyName: nameof(ActionCollection),
          returnType: typeof(ObservableCollection<Models.GeneralActionListModel>),
          declaringType: typeof(ActionListSheet),
          defaultValue: null);

        public ObservableCollection<Models.GeneralActionListModel> ActionCollection
        {
            // Casting null to a reference type succeeds, so this returns null until a collection
            // is set.
            get { return (ObservableCollection<Models.GeneralActionListModel>)GetValue(ActionCollectionProperty); }
            set { SetValue(ActionCollectionProperty, value); }
        }
    }
}
