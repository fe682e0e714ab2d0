namespace PHR_MVVM.Converters.TimeLineItemConverters
{
    using PHR_MVVM.Theme ;
    using Xamarin.Forms;

    /// <summary>
    /// CardTitleColorConverter a value converter to set title colors to the card based on it models ObjectType .
    /// </summary>
    internal class CardTitleColorConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null object type yields null, so the label keeps its default colour.
            if(value == null)
            {
                return null;
            }

            // The alternate palette is used only when the binding passes a bool parameter; a
            // non-bool parameter throws an invalid cast here.
            var useAlternateColors = false;
            if (parameter != null)
            {
                useAlternateColors = (bool)parameter;
            }

            // Matching is case-sensitive and exact, so "lab" or "Lab " falls to the default and
            // returns null.
            switch (value as string)
            {
                // Diagnose, DiagnoseICD, Allergy, BMI and VitalSign always share the diagnose
                // colour, with or without the alternate flag.
                case "Diagnose":
                    return  XConfig.Instasnce.Diagnose_Color ;
                case "DiagnoseICD":
                    return  XConfig.Instasnce.Diagnose_Color ;
                case "Lab":
                    // In the alternate palette several types borrow another type's colour, for
                    // example Lab shows the medication colour and Rad shows the lab colour.
                    return useAlternateColors? XConfig.Instasnce.Medication_Color :  XConfig.Instasnce.Lab_Color ;
                case "Rad":
                    return useAlternateColors? XConfig.Instasnce.Lab_Color :  XConfig.Instasnce.Rad_Color ;
                case "Medication":
                    return useAlternateColors? XConfig.Instasnce.CalendarMedication_Color :  XConfig.Instasnce.Medication_Color ;
                case "Operation":
                    return useAlternateColors? XConfig.Instasnce.Diagnose_Color :  XConfig.Instasnce.Operation_Color ;
                case "Procedure":
                    return useAlternateColors? XConfig.Instasnce.CalendarMedication_Color :  XConfig.Instasnce.Procedure_Color ;
                case "Allergy":
                    return  XConfig.Instasnce.Diagnose_Color ;
                case "BMI":
                    return  XConfig.Instasnce.Diagnose_Color ;
                case "VitalSign":
                    return  XConfig.Instasnce.Diagnose_Color ;
                // An unknown type returns null rather than a fallback colour; adding a timeline
                // type means adding a case here and in the title converter.
                default:
                    return null ;
            }
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
