/*
 * Maps a file type string to an icon image source by parsing the string as DownloadFileType. Every
 * string that parses ends up with document_pdf.png, and unparsable input gives null.
 */
using System.Diagnostics;
using System.Globalization;
using FENVOVEL.Utils.Enums;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// Converter class used to convert filetype enum to imagesource.
    /// </summary>
    public partial class FileTypeToImageConverter : IValueConverter
    {

        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                Trace.TraceInformation("converting type to image");


                // Null, non-string, empty and whitespace-only values give null before any parsing.
                if (value is not string filetype || string.IsNullOrWhiteSpace(filetype))
                    return null;

                // Parsing ignores case, so "PDF" and "pdf" both match. A name that is not an enum
                // member gives null; Enum.TryParse also accepts numeric strings.
                if (!Enum.TryParse(filetype.ToLower(), true, out DownloadFileType fileType))
                    return null;

                // default
                string? fileName = "document_pdf.png";

                Trace.TraceInformation("setting enum objet");

                // The Pdf case and the default path both use document_pdf.png, so no parsed type
                // changes the file name.
                switch (fileType)
                {
                    case DownloadFileType.Pdf:
                        fileName = "document_pdf.png";
                        break;
                    default:
                        break;
                }

                Trace.TraceInformation("end of switch");

                return ImageSource.FromFile(fileName);
            }
            catch (Exception exc)
            {
                // Only the stack trace is traced, not the message, and the binding receives null.
                Trace.TraceInformation(exc.StackTrace ?? string.Empty);

                return null;
            }
        }

        /// <inheritdoc />
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
