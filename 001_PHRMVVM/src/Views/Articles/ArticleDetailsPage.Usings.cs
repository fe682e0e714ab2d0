using PHR_MVVM.ViewModels.Articles;
using Syncfusion.SfRating.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Articles
{
    public partial class ArticleDetailsPage : ContentPage
    {
    }
}
