/*
 * Turns a string binding value into a WPF BitmapImage by trying several sources in turn. It first
 * reads the string as a file path through a stream. If that throws, it tries the string as an
 * absolute URI, then as a file name in a PrinterMimic folder beside the assembly, then a fixed
 * default image in that folder. A null or non-string value gets an empty BitmapImage with no
 * fallbacks tried.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using FMUDataModel;

namespace FMU.View.Converters
{
    /// <summary>
    /// Converts the bitmap image (TreeIconItems) file to Image 
    /// </summary>
    public sealed class ImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is computed before the try, so the fallback branches can build paths in the
            // assembly's folder.
            string currentPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);

            try
            {
                if (value != null && value is string)
                {
                    BitmapImage image = new BitmapImage();
                    // .. most likely the image is a file path. Feed it to filestream to avoid File locking
                    using (FileStream stream = File.OpenRead(value.ToString()))
                    {
                        image.BeginInit();
                        image.StreamSource = stream;
                        // OnLoad decodes the whole image during EndInit, so the bitmap stays
                        // usable after the using block closes the stream and the file is not kept
                        // open.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.EndInit();
                    }
                    return image;
                }
                else return new BitmapImage();
            }
            catch
            {
                try
                {
                    // Reached when the file read throws, for example when the string is a URI
                    // rather than a readable local path.
                    return new BitmapImage(new Uri((String)value, UriKind.Absolute));
                }
                catch
                {
                    try
                    {
                        // For a value of "x.png", this loads currentPath + "\PrinterMimic\x.png".
                        return new BitmapImage(new Uri(currentPath + "\\PrinterMimic\\" + value.ToString()));
                    }
                    catch
                    {
                        try
                        {
                            return new BitmapImage(new Uri(currentPath + "\\PrinterMimic\\Mimic_XX_Obrefen_48x48.png"));
                        }
                        catch (Exception ex)
                        {
                            // When even the default image fails, the error is logged and an empty
                            // bitmap is returned, so the binding gets a value instead of an
                            // exception.
                            Logger.Log(ex, true, 0);
                            Logger.Log("Mimic Error!" + currentPath + "\\PrinterMimic\\Mimic_XX_Obrefen_48x48.png Printer Default Mimic file not exists.", Logger.Severity.Error, true, 0);
                            return new BitmapImage();
                        }                        
                    }
                }
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
