namespace PHR_MVVM.Converters.TimeLineItemConverters
{
    using Xamarin.Forms;

    /// <summary>
    /// CardTitleTextConverter a value converter to set titles to the card based on it models ObjectType .
    /// </summary>
    internal class CardTitleTextConverter : IValueConverter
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
            // A null value gives no title, so the card header stays empty.
            if (value == null)
            {
                return null;
            }

            // A non-string value becomes null through the as cast and falls to the default case,
            // so only exact, case-sensitive type names produce a title.
            switch (value as string)
            {
                // Titles come from the resource class, so they follow the current UI culture when
                // the binding is evaluated, not the culture argument passed to this method.
                case "Diagnose":
                    return CustomActions.Common.Translation.Resx.Resource.DiagnoseLabel_Timeline;
                // DiagnoseICD shares the plain diagnosis label, so the two types look identical on
                // the card.
                case "DiagnoseICD":
                    return CustomActions.Common.Translation.Resx.Resource.DiagnoseLabel_Timeline;
                case "Lab":
                    return CustomActions.Common.Translation.Resx.Resource.LabLabel_Timeline;
                case "Rad":
                    return CustomActions.Common.Translation.Resx.Resource.RadLabel_Timeline;
                case "Medication":
                    return CustomActions.Common.Translation.Resx.Resource.MedicationLabel_Timeline;
                case "Operation":
                    return CustomActions.Common.Translation.Resx.Resource.OperationLabel_Timeline;
                case "Procedure":
                    return CustomActions.Common.Translation.Resx.Resource.ProcedureLabel_Timeline;
                // These three types use general resource strings rather than the timeline-specific
                // labels, so renaming those resources changes this title too.
                case "BMI":
                    return CustomActions.Common.Translation.Resx.Resource.BMI;
                case "Allergy":
                    return CustomActions.Common.Translation.Resx.Resource.Allergies;
                case "VitalSign":
                    return CustomActions.Common.Translation.Resx.Resource.VitalSigns;
                // An unrecognised type gives null instead of a placeholder; keep these cases in
                // step with the colour converter.
                default:
                    return null;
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
