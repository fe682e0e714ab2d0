// Stand-in for Prism's XAML namespace mapping: "http://prismlibrary.com" names Prism.Mvvm and Prism.Behaviors.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]
