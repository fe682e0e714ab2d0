/*
 * Describes a payment method for a country and consultation type, with names, icon and display
 * name. IsSelected and IsEnable notify through SetProperty, and IsEnable's backing field, declared
 * after the region, starts true, so a method is enabled until turned off.
 */
namespace PHR_MVVM.Models
{
    public class PaymentMethodsUIModel : BaseModel
    {
        private bool _isSelected;

        #region Properties

        public int Id { get; set; }
        public string ArName { get; set; }
        public string EnName { get; set; }
        public string IconPath { get; set; }
        public short CountryId { get; set; }
        public string CountryEnName { get; set; }
        public int ConsultationTypeId { get; set; }
        public string ConsultaionTypeEnName { get; set; }
        public int PaymentMethodId { get; set; }
        public string PaymentMethodEnName { get; set; }
        public string DisplayingName { get; set; }
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        public bool IsEnable { get => isEnable; set => SetProperty(ref isEnable , value); }
        #endregion

        private bool isEnable = true;
    }

}
