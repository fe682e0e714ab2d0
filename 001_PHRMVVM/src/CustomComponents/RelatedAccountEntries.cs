/*
 * An entry control that runs the inherited setBoxViewVisibilty at construction and passes
 * property-change notifications straight to its base.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents
{
	public class RelatedAccountEntries : ProfileUserNameEntry
	{
		public RelatedAccountEntries()
		{
			setBoxViewVisibilty();
		}
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
		}
	}
}
