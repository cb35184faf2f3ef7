/*
 * Implements the platform side of media picking, toasts and language lookup. Photo picking, photo
 * capture and PDF picking each pass their Xamarin.Essentials FileResult to HandleFileResult. That
 * method copies the file into the cache directory under a new GUID name and runs
 * AdjustImageRotation on the copy so EXIF-rotated images are stored upright. It then returns a
 * MediaResult pointing at that copy. The language methods read the device configuration's locale
 * list, and UpdateUserPreferredLanguage recreates the current activity.
 */
using BraroNix.Logging;
using BraroNix.SystemInfo;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;
using Java.Lang;
using Java.Util;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using Org.Xmlpull.V1;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace FENVOVEL.Droid.Services
{
    public class NativeService : INativeService
    {
        private readonly string _initialAlias = "fenvovel.prd.LaunchAliasInitial";
        private readonly string _lightAlias = "fenvovel.prd.LaunchAliasBlue";
        private readonly string _darkAlias = "fenvovel.prd.LaunchAliasGreen";

        /// <summary>
        /// Callers can check this before CapturePhotoAsync, which needs a device that can take
        /// photos.
        /// </summary>
        public bool DeviceHasCameraSupport => Xamarin.Essentials.MediaPicker.IsCaptureSupported;

        public async Task<MediaResult> PickPhotoAsync()
        {
            var fileResult = await Xamarin.Essentials.MediaPicker.PickPhotoAsync();
            return await HandleFileResult(fileResult);
        }

        public async Task<MediaResult> CapturePhotoAsync()
        {
            var fileResult = await Xamarin.Essentials.MediaPicker.CapturePhotoAsync();
            return await HandleFileResult(fileResult);
        }

        public async Task<MediaResult> PickPdfAsync()
        {
            var filePickerResult = await Xamarin.Essentials.FilePicker.PickAsync(new Xamarin.Essentials.PickOptions
            {
                FileTypes = Xamarin.Essentials.FilePickerFileType.Pdf
            });

            return await HandleFileResult(filePickerResult);
        }

        public void ShowToast(string message)
        {
            // Uses the context tracked by SystemInfo and the short toast duration.
            Toast.MakeText(SystemInfo.CurrentContext,
                            message,
                            ToastLength.Short).Show();
        }

        #region Helpers

        /// <summary>
        /// A null fileResult, as when the user cancels picking, skips the copy and returns the
        /// MediaResult as constructed, with no success flag set here; the same holds when any step
        /// throws, after the error is logged.
        /// </summary>
        private async Task<MediaResult> HandleFileResult(Xamarin.Essentials.FileResult fileResult)
        {
            var result = new MediaResult();

            try
            {
                if (fileResult != null)
                {
                    // A fresh GUID name per call keeps successive picks from overwriting each
                    // other in the cache.
                    var filePath = System.IO.Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, Guid.NewGuid().ToString());
                    var fileType = fileResult?.ToFileType() ?? FileType.Unknown;
                    using (var readStream = await fileResult.OpenReadAsync())
                    using (var writeStream = System.IO.File.OpenWrite(filePath))
                    {
                        await readStream.CopyToAsync(writeStream);
                        // Both streams are closed before AdjustImageRotation so the copy is
                        // complete on disk when it is decoded and possibly rewritten.
                        readStream.Close();
                        writeStream.Close();

                        // Workaround to resolve an issue with ImageSharp, where the image is not rotated
                        AdjustImageRotation(filePath, fileType);

                        result.IsSuccess = true;
                        result.FilePath = filePath;
                        result.FileType = fileType;
                    }
                }
            }
            catch (System.Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed converting captured image stream to file, with exception: {e.Message}");

                // Unable to convert image stream to file
            }

            return result;
        }

        /// <summary>
        /// Returns false and leaves the file as it is when the file does not decode as a bitmap, as
        /// with a PDF, or when its type is unknown. Otherwise it returns true, rewriting the file
        /// only if EXIF reports 90, 180 or 270 degrees. Any exception yields false.
        /// </summary>
        public bool AdjustImageRotation(string filePath, FileType fileType)
        {
            try
            {
                var angle = GetRotation(filePath);
                Bitmap bitmap = BitmapFactory.DecodeFile(filePath);
                if (bitmap == null || fileType == FileType.Unknown)
                {
                    return false;
                }

                // Every known type except PNG is re-encoded as JPEG; the quality value 60 below
                // affects JPEG and is ignored by the lossless PNG encoder.
                var compressFormat = fileType == FileType.Png ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg;

                // If image is rotated, the orientation is stored in the image, and should also be rotated
                if (angle != 0)
                {
                    Matrix matrix = new Matrix();
                    matrix.PostRotate(angle);

                    // Example: a 4000x3000 image with angle 90 gives a 3000x4000 bitmap; the final
                    // true requests filtering while transforming.
                    using (var adjustedImage = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true))
                    {
                        // Create truncates, so a shorter re-encode leaves no old trailing
                        // bytes after the new image.
                        using (var writeStream = System.IO.File.Create(filePath))
                        {
                            adjustedImage.Compress(compressFormat, 60, writeStream);
                            writeStream.Close();
                        }
                        adjustedImage.Recycle();
                    }
                }

                // Clear orientation, if any
                var exif = new ExifInterface(filePath);
                exif?.SetAttribute("Orientation", $"{(int)Android.Media.Orientation.Normal}");

                // Dispose of bitmap, assuming it still could be in use
                bitmap.Recycle();
                bitmap.Dispose();
                System.GC.Collect();

                return true;
            }
            catch
            {
                return false;
            }
        }

        [Obsolete]
        public string GetCurrentUserPreferredLanguageAndRegionCode()
        {
            // Returns only the primary locale through the older Configuration.Locale property, in
            // Java's underscore form such as nl_NL.
            return Android.App.Application.Context?.Resources?.Configuration?.Locale?.ToString();
        }

        /// <summary>
        /// Returns the device's locales in preference order, e.g. a Dutch-then-English setup gives
        /// ["nl_NL", "en_US"]; null or empty tags are skipped.
        /// </summary>
        public string[] GetUserPreferredLanguageAndRegionCodes()
        {
            var languages = new List<string>();

            // Collect languages from configuration
            var localeList = Android.App.Application.Context?.Resources?.Configuration?.Locales;
            if (localeList != null)
            {
                for (int i = 0; i < localeList.Size(); i++)
                {
                    var locale = localeList.Get(i);
                    var tag = locale?.ToString();
                    if (!string.IsNullOrEmpty(tag))
                    {
                        languages.Add(tag);
                    }
                }
            }

            // If the configuration gave no usable tag, the JVM default locale is the single
            // fallback; the array is still empty if that also has no tag.
            if (!languages.Any())
            {
                var systemLocale = Java.Util.Locale.Default;
                var tag = systemLocale?.ToString();
                if (!string.IsNullOrEmpty(tag))
                {
                    languages.Add(tag);
                }
            }

            return languages.ToArray();
        }

        /// <summary>
        /// Recreate rebuilds the current activity so its resources reload under the current locale
        /// configuration.
        /// </summary>
        public void UpdateUserPreferredLanguage()
        {
            // Trigger app update language
            Xamarin.Essentials.Platform.CurrentActivity.Recreate();
        }

        public void OpenPermissionsPage()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps EXIF orientation to degrees for the three pure rotations; Normal, Undefined,
        /// mirrored orientations, a missing tag or a read failure all give 0, so no rotation is
        /// applied.
        /// </summary>
        private int GetRotation(string filePath)
        {
            try
            {
                ExifInterface image = new ExifInterface(filePath);
                var orientation = (Android.Media.Orientation)image.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Undefined);
                switch (orientation)
                {
                    case Android.Media.Orientation.Rotate90:
                        return 90;
                    case Android.Media.Orientation.Rotate180:
                        return 180;
                    case Android.Media.Orientation.Rotate270:
                        return 270;
                    default:
                        return 0;
                }
            }
            catch
            {
                return 0;
            }
        }
        #endregion
    }
}
