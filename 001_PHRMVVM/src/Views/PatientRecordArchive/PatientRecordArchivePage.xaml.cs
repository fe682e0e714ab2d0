/*
 * Archive page bound to the shared App.ViewModel. Its two handlers receive a RecordType from the
 * archive menu and navigate through PageNavigationHelper. The show-records handler also hides the
 * case-management container on the resulting page.
 */
using AutoMapper;
using PHR_MVVM.Models.Entity;
using PHR_MVVM.Models.Enums;
using PHR_MVVM.Utils;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.PatientRecordArchive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientRecordArchivePage : ContentPage
    {
        public PatientRecordArchivePage(   )
        {
           
            BindingContext = App.ViewModel;
            InitializeComponent();
        }

        private async void PatientRecordArchiveMenu_TrySubmitRecord(object sender, RecordType recordType)
        {
            await PageNavigationHelper.NavigateToRecordType(recordType, this);
        }

        private async void PatientRecordArchiveMenu_ShowRecords(object sender, RecordType recordType)
        {
            var page=await PageNavigationHelper.NavigateToRecordType(recordType, this);
            // Only a RecordResult page is changed. Any other page type, or null, is left as it is.
            if (page is RecordResult mPage)
            {
                mPage.activeCaseManagemeantContainer.IsVisible = false;
            }
        }
    }
}
