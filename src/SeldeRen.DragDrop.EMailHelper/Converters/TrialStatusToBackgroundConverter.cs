using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SeldeRen.DragDrop.EMailHelper.Converters
{
    /// <summary>
    /// Converts the trial status to the matching background image.
    /// </summary>
    public class TrialStatusToBackgroundConverter : IValueConverter
    {
        /// <summary>
        /// Convert the value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetType">The type of the value to which the value must be converted.</param>
        /// <param name="parameter">This parameter will be passed to the Convert.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true selects the trial image. False, null or any non-Boolean value
            // falls back to the standard image.
            if (value is Boolean)
            {
                if ((Boolean)value == true)
                {
                    return GetImageFromResource("DragDrop_Trial");
                }
                else
                {
                    return GetImageFromResource("DragDrop");
                }
            }
            else
            {
                return GetImageFromResource("DragDrop");
            }
        }

        /// <summary>
        /// Convert back.
        /// </summary>
        /// <param name="value">Value to convert back.</param>
        /// <param name="targetType">The type of the value to which the value must be converted back.</param>
        /// <param name="parameter">This parameter will be passed to the Convert.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
             // The binding is one-way only, so converting back always throws.
             throw new NotSupportedException();
        }


        /// <summary>
        /// Loads a PNG by name from this assembly's Resources folder. The name is given without the
        /// extension.
        /// </summary>
        private BitmapImage GetImageFromResource(String resourceName)
        {
            BitmapImage illustration = new BitmapImage();
           
            //use uri to load the image
            Uri uri = new Uri($"pack://application:,,,/SeldeRen.DragDrop.EMailHelper;component/Resources/{resourceName}.png");

            try
            {
                illustration.BeginInit();
                illustration.UriSource = uri;
                illustration.EndInit();
            }
            catch (Exception)
            {
                // If initialization throws, null is returned instead, so the bound target shows no
                // image rather than failing.
                illustration = null;
            }

            return illustration;
        }
    }
}
