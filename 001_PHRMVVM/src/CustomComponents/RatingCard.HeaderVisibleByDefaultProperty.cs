/*
 * Registers a bool bindable property named IsHeaderTextVisible on RatingCard, with a default of
 * true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    public partial class RatingCard : ContentView
    {        
        /// <summary>
        /// The true default holds until a binding or SetValue assigns a different value.
        /// </summary>
        public static readonly BindableProperty IsHeaderTextVisibleProperty = BindableProperty.Create("IsHeaderTextVisible", typeof(bool), typeof(RatingCard), true);
    }
}
