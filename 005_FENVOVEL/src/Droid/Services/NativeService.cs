/*
 * Android implementation of the app's native service. It picks or captures photos and picks PDFs,
 * copying each result into the cache directory and straightening photos by their EXIF orientation.
 * It also shows toasts, reads locales and recreates the activity after a language change. The
 * three media methods share HandleFileResult, which runs AdjustImageRotation on the copied file
 * before returning a MediaResult.
 */
using Microsoft.Maui.ApplicationModel;
using FENVOVEL.Models;
using AapResources;
using FENVOVEL.Services.Interfaces;
using Android.Content.Res;
using Android.Media;
using BraroNix.Logging;
using Android.Graphics;
using Android.Widget;
using FENVOVEL.Models.Enums;
using FENVOVEL.Utils;
using BraroNix.Extensions;
using BraroNix.Localization.Interfaces;
using BraroNix.SystemInfo;
using Microsoft.Maui.Media;
using Media = Microsoft.Maui.Media;
using App = Microsoft.Maui.Controls.Application;
using File = System.IO.File;

namespace FENVOVEL.Droid.Services;

public class NativeService : INativeService
{
	private readonly string _initialAlias = "fenvovel.prd.LaunchAliasInitial";
	
	private readonly string _lightAlias = "fenvovel.prd.LaunchAliasBlue";

	private readonly string _darkAlias = "fenvovel.prd.LaunchAliasGreen";

	public bool DeviceHasCameraSupport => MediaPicker.IsCaptureSupported;
	
	public async Task<MediaResult> PickPhotoAsync()
	{
		var result = await MediaPicker.PickPhotoAsync();
		return await HandleFileResult(result);
	}

	public async Task<MediaResult> CapturePhotoAsync()
	{
		var result = await MediaPicker.CapturePhotoAsync();
		return await HandleFileResult(result);
	}
	
	public async Task<MediaResult> PickPdfAsync()
	{
		var result = await FilePicker.PickAsync(new PickOptions { FileTypes = FilePickerFileType.Pdf } );
		return await HandleFileResult(result);
	}
	
	public void ShowToast(string message)
	{
		global::Android.Widget.Toast.MakeText(SystemInfo.CurrentContext, message, ToastLength.Short).Show();
	}
	
	/// <summary>
	/// Copies the picked file into the cache under a new GUID name with no extension, then reports
	/// its path and type. A null fileResult, such as a cancelled pick, or any exception returns a
	/// MediaResult with IsSuccess, FilePath and FileType left unset.
	/// </summary>
	private async Task<MediaResult> HandleFileResult(FileResult fileResult)
	{
		var result = new MediaResult();

		try{
			if (fileResult != null)
			{
				var filePath = System.IO.Path.Combine(FileSystem.CacheDirectory, Guid.NewGuid().ToString());

				var fileType = fileResult?.ToFileType() ?? FileType.Unknown;

				using (Stream readStream = await fileResult.OpenReadAsync())
				{
					using (FileStream writeStream = System.IO.File.OpenWrite(filePath))
					{
						await readStream.CopyToAsync(writeStream);
						// Both streams are closed before AdjustImageRotation, so the full file is
						// flushed to disk before it is decoded and rewritten.
						readStream.Close();
						writeStream.Close();

						AdjustImageRotation(filePath, fileType);

						result.IsSuccess = true;
						result.FilePath = filePath;
						result.FileType = fileType;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Logging.Log(LogLevel.Error, $"Failed converting captured image stream to file, with exception: {ex.Message}");
		}

		return result;
	}

	/// <summary>
	/// Decodes the file and, when the EXIF data says the image is rotated, redraws it upright and
	/// overwrites the file. Returns false if the bitmap cannot be decoded, the type is Unknown, or
	/// any step throws; images that need no rotation are not rewritten.
	/// </summary>
	public bool AdjustImageRotation(string filePath, FileType fileType)
	{
		try
		{
			var rotation = GetRotation(filePath);
	
			var originalImage = BitmapFactory.DecodeFile(filePath);
			if (originalImage == null || fileType == FileType.Unknown)
				return false;

			// Every type other than PNG is re-encoded as JPEG.
			global::Android.Graphics.Bitmap.CompressFormat fileTypeFormat = fileType == FileType.Png ? global::Android.Graphics.Bitmap.CompressFormat.Png : global::Android.Graphics.Bitmap.CompressFormat.Jpeg;

			if (rotation != 0)
			{
				// Create rotation matrix
				Matrix matrix = new Matrix();
				// A 4000×3000 photo tagged Rotate90 comes out as 3000×4000 after the 90° turn.
				matrix.PostRotate(rotation);
            
				// Rotate the image
				using Bitmap rotatedBitmap = Bitmap.CreateBitmap(originalImage, 0, 0, originalImage.Width, originalImage.Height, matrix, true);

				using (FileStream streamRotatedBitmap = System.IO.File.Create(filePath))
				{
					// Quality 60 affects JPEG output; PNG is lossless and ignores this value.
					rotatedBitmap.Compress(fileTypeFormat, 60, streamRotatedBitmap);
					streamRotatedBitmap.Close();
				}
				rotatedBitmap.Recycle();
			}
			
			var exif = new ExifInterface(filePath);
			if (exif != null)
				exif.SetAttribute(ExifInterface.TagOrientation, ((int)1).ToString()); // reset media to portrait

			originalImage.Recycle();
			originalImage.Dispose();
			GC.Collect();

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
		// Returns only the primary locale as formatted by Java's Locale.toString, such as en_US.
		return global::Android.App.Application.Context?.Resources?.Configuration?.Locale?.ToString();
	}
	
	/// <summary>
	/// Lists the device's locales in the configuration's preference order and skips empty entries.
	/// Falls back to the JVM default locale when none are found, and returns an empty array if that
	/// is empty too.
	/// </summary>
	public string[] GetUserPreferredLanguageAndRegionCodes()
	{
		var languageCodes = new List<string>();

		var locales = global::Android.App.Application.Context?.Resources?.Configuration?.Locales;
		if (locales != null)
		{
			for (int i = 0; i < locales.Size(); i++)
			{
				var languageCode = locales.Get(i)?.ToString();
				if (!string.IsNullOrEmpty(languageCode))
				{
					languageCodes.Add(languageCode);
				}
			}
		}

		if (!languageCodes.Any())
		{
			var defaultLocale = Java.Util.Locale.Default?.ToString();
			if (!string.IsNullOrEmpty(defaultLocale))
			{
				languageCodes.Add(defaultLocale);
			}
		}

		return languageCodes.ToArray();
	}

	/// <summary>
	/// Recreating the current activity reloads its resources, so a changed language takes effect.
	/// </summary>
	public void UpdateUserPreferredLanguage()
	{
			var currentActivity = Platform.CurrentActivity;

			currentActivity.Recreate();
	}
	
	/// <summary>
	/// Not available on Android, so callers get a NotSupportedException.
	/// </summary>
	public void OpenPermissionsPage()
	{
        throw new NotSupportedException();
    }
	
	/// <summary>
	/// Maps the EXIF orientation tag to the clockwise degrees needed to straighten the image. A
	/// missing tag defaults to 1, the normal orientation, and gives 0; mirrored orientations and
	/// any read error also give 0.
	/// </summary>
	private int GetRotation(string filePath)
	{
		try
		{
			var exif = new ExifInterface(filePath);
			var orientation = (global::Android.Media.Orientation)exif.GetAttributeInt(ExifInterface.TagOrientation, (int)1);
			
			// this is the rotation angle needed to fix the image
			switch (orientation)
			{
				case global::Android.Media.Orientation.Rotate90:
					return 90; // Need 90° clockwise
				case (global::Android.Media.Orientation.Rotate180):
					return 180; // Need 180° clockwise
				case (global::Android.Media.Orientation.Rotate270):
					return 270; // Need 270° clockwise
				default:
					return 0;
			}
		}
		catch
		{
			return 0;
		}
	}
}
