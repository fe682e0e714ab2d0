/*
 * Defines a StackLayout item template that forwards taps through an event and carries a two-way
 * bindable command, and a selector that picks a template by whether a related-account item is the
 * active user.
 */
using CustomActions;
using CustomActions.Common.Cache;
using Prism.Commands;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedicalHistoryItemTemplate : StackLayout
	{
		public event EventHandler DT_ItemTapped;
		/// <summary>
		/// Defaults to null and binds two-way unless a binding says otherwise.
		/// </summary>
		public static readonly BindableProperty DT_ItemCommandProperty = BindableProperty.Create("DT_ItemCommand", typeof(DelegateCommand<object>), typeof(MedicalHistoryItemTemplate), null, BindingMode.TwoWay);
		public DelegateCommand<object> DT_ItemCommand
		{
			get { return (DelegateCommand<object>)GetValue(DT_ItemCommandProperty); }
			set { SetValue(DT_ItemCommandProperty, value); }
		}
		public bool IsArabic { get; set; }
		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Passes the original sender and arguments through, and does nothing when there are no
			// subscribers.
			DT_ItemTapped?.Invoke(sender, e);
		}
		public MedicalHistoryItemTemplate()
		{
			// IsArabic raises no change notification, so it is set before InitializeComponent
			// builds the XAML.
			IsArabic = ApplicationProperties.Language == "ar";
			InitializeComponent();
		}
	}
	public class ProfileAccountTemplateSelector : DataTemplateSelector
    {
		public DataTemplate MainAccount { get; set; }
		public DataTemplate RelatedAccount { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
			// The cast throws for any item that is not a RelatedAccountResponseDTO.
			if (!((PHR_MVVM.Business.Models.DTOs.Authentication.RelatedAccountResponseDTO)item).IsActiveUser)
			{
				return RelatedAccount;
			}
			else
            {
				return MainAccount;
			}
        }
    }
}
