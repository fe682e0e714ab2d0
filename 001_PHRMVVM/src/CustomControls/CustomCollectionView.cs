/*
 * Collection view that resizes a View-typed EmptyView to its own height each time its Height
 * changes.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PHR_MVVM.CustomControls
{
    public class CustomCollectionView : CollectionView
    {
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // A string or template EmptyView cannot be sized, so it is left alone.
            if (propertyName == "Height" && EmptyView is View emptyView)
            {
                emptyView.HeightRequest = this.Height;
            }
        }
    }
}
