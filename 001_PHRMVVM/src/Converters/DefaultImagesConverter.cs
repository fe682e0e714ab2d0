/*
 * Resolves what an image control shows for a DefaultImagesUIModel: either a remote image built
 * from its ImagePath or a named placeholder chosen by its ImageType. A converter parameter of
 * "Error" skips the path and goes straight to the placeholder. This lets a view bind the same
 * model a second time to show a fallback. Failures to build a URI are caught and mapped to
 * placeholders, so the binding never throws for a bad path.
 */
using System;
using CustomActions.Common;
using Xamarin.Forms;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Converters
{
    class DefaultImagesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dataModel = value as DefaultImagesUIModel;
            var hasParameter = false;
            // A null value, or a value of another type, gets the generic placeholder before any
            // parameter check.
            if (dataModel == null)
                return "GDefault";

            // Only the exact string "Error" counts; any other parameter takes the normal
            // path-based route.
            if (parameter != null && dataModel != null)
                hasParameter = parameter.ToString() == "Error";

            if (!hasParameter)
            {
                // With no path, the placeholder depends on the image type alone.
                if (dataModel.ImagePath == null || dataModel.ImagePath.ToString() == "")
                {
                    switch (dataModel.ImageType)
                    {
                        case DefaultImagesType.MaleDoctor:
                            return "MaleDoctor";
                        case DefaultImagesType.FemaleDoctor:
                            return "FemaleDoctor";
                        case DefaultImagesType.DefaultHospital:
                            return "DefaultHospital";
                        case DefaultImagesType.DefaultUser:
                            return "DefaultUser";
                        case DefaultImagesType.DefaultSpecialty:
                            return "DefaultSpecialty";
                        case DefaultImagesType.DefaultCountry:
                            return "flag";
                        case DefaultImagesType.DefaultArticle:
                            return "ArticleDefault";
                        default:
                            // Unlisted image types return the integer 0 here, not a placeholder
                            // name.
                            return 0;
                    }
                }

                // Specialty and country paths are handed back unchanged as strings, with no URI
                // building.
                if (dataModel.ImageType == DefaultImagesType.DefaultSpecialty || dataModel.ImageType == DefaultImagesType.DefaultCountry)
                {
                    return dataModel.ImagePath;
                }

                if (dataModel.ImageType == DefaultImagesType.DefaultArticle)
                {
                    try
                    {
                        // Article paths are relative, so they are appended to
                        // ApplicationProperties.OnlineBookingUIDomain. If the combined string is
                        // not a valid absolute URI, the Uri constructor throws and the article
                        // placeholder is used instead.
                        return ImageSource.FromUri(new Uri(ApplicationProperties.OnlineBookingUIDomain + dataModel.ImagePath));
                    }
                    catch (Exception)
                    {
                        return "ArticleDefault";
                    }
                }

                try
                {
                    // Every other type needs ImagePath to be an absolute URI; a relative or
                    // malformed path throws and falls back to "GDefault".
                    return ImageSource.FromUri(new Uri(dataModel.ImagePath));
                }
                catch (Exception)
                {
                    return "GDefault";
                }
            
            }

            // Reached only with the "Error" parameter. Unlike the empty-path switch above,
            // unlisted types fall back to "GDefault" here.
            switch (dataModel.ImageType)
            {
                case DefaultImagesType.MaleDoctor:
                    return "MaleDoctor";
                case DefaultImagesType.FemaleDoctor:
                    return "FemaleDoctor";
                case DefaultImagesType.DefaultHospital:
                    return "DefaultHospital";
                case DefaultImagesType.DefaultUser:
                    return "DefaultUser";
                case DefaultImagesType.DefaultSpecialty:
                    return "DefaultSpecialty";
                case DefaultImagesType.DefaultCountry:
                    return "flag";
                case DefaultImagesType.DefaultArticle:
                    return "ArticleDefault";
                default:
                    return "GDefault";
            }
        }

        /// <summary>
        /// ConvertBack ignores its input and always returns 0.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return 0;
        }
    }
}
