/*
 * Keeps a local copy of the world map under the user's documents folder and refreshes it when the
 * server advertises new URLs; the copy is an HTML bundle delivered as a zip plus a full-size PNG.
 * The settings service stores the URL each local part came from, and those stored URLs decide both
 * whether the map counts as available and which parts must be fetched again.
 * GetLatestWorldMapAsync drives the flow: it checks input and connectivity and prepares the
 * Download and WorldMap directories. For each changed part it then downloads into Download,
 * installs into WorldMap and only then records the new URL. Private helpers catch every exception,
 * report it to analytics and the log, and return false so the caller can stop.
 */
using System;
namespace FENVOVEL.Services
{
    using System.IO;
    using System.IO.Compression;
    using System.Net.Http;
    using System.Threading.Tasks;
    using BraroNix.Logging;
    using FENVOVEL.Models.Data;
    using FENVOVEL.Services.Interfaces;
    using Xamarin.Essentials;

    public class WorldMapService : IWorldMapService
    {
        private readonly IAnalyticsService _analyticsService;
        private readonly IBusinessService _businessService;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Staging folder for raw downloads, so a failed download never touches the installed files
        /// in WorldMap.
        /// </summary>
        private readonly string _downloadPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Download");
        private readonly string _worldMapPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "WorldMap");

        public WorldMapService(IAnalyticsService analyticsService, IBusinessService businessService, ISettingsService settingsService)
        {
            _analyticsService = analyticsService;
            _businessService = businessService;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Points at the index.html that the extracted zip is expected to provide at its root.
        /// </summary>
        public string WorldMapHtmlIndexPath { get => Path.Combine(_worldMapPath, "index.html"); }

        public Task<bool> IsWorldMapAvailableAsync()
        {
            string currentHtmlUrl = _settingsService.CurrentWorldMapHtmlUrl;
            string currentImageUrl = _settingsService.CurrentWorldMapImageUrl;
            // Availability is judged only from the two recorded URLs, not from the files on disk,
            // and each URL is recorded only after its part was installed.
            bool isAvailable = !string.IsNullOrEmpty(currentHtmlUrl) && !string.IsNullOrEmpty(currentImageUrl);

            return Task.FromResult(isAvailable);
        }

        public async Task<bool> GetLatestWorldMapAsync(WorldMap worldMap)
        {
            // Missing URLs or a known lack of internet fail early. Unknown network access is let
            // through, so a device that cannot report its connectivity still tries.
            if (string.IsNullOrEmpty(worldMap?.HtmlZipUrl) ||
                string.IsNullOrEmpty(worldMap?.ImageFullUrl) ||
                (Connectivity.NetworkAccess != NetworkAccess.Internet &&
                 Connectivity.NetworkAccess != NetworkAccess.Unknown))
            {
                return false;
            }

            string currentHtmlUrl = _settingsService.CurrentWorldMapHtmlUrl;
            string currentImageUrl = _settingsService.CurrentWorldMapImageUrl;
            // Comparing against the stored URLs makes updates incremental: for example, a new
            // image URL with an unchanged zip URL downloads only the PNG. When nothing is stored
            // yet, Equals(null) is false, so both parts are fetched.
            bool updateWorldMapHtmlFiles = !worldMap.HtmlZipUrl.Equals(currentHtmlUrl);
            bool updateWorldMapImageFile = !worldMap.ImageFullUrl.Equals(currentImageUrl);

            if (!updateWorldMapHtmlFiles && !updateWorldMapImageFile)
            {
                // No files to update.
                return true;
            }

            // Download filepaths.
            string worldMapHtmlDownloadFilePath = Path.Combine(_downloadPath, "worldmap_html.zip");
            string worldMapImageDownloadFilePath = Path.Combine(_downloadPath, "full_world_map.png");

            // Destination filepaths.
            string worldMapImageDestinationFilePath = Path.Combine(_worldMapPath, "full_world_map.png");

            // Create directories if they don't exist and run clean-up.
            if (!EnsureDirectoriesExistAndClearDownloads(
                new[] { _downloadPath, _worldMapPath },
                new[] { worldMapHtmlDownloadFilePath, worldMapImageDownloadFilePath }))
            {
                return false;
            }

            if (updateWorldMapHtmlFiles)
            {
                if (!(await DownloadItem(worldMap.HtmlZipUrl, worldMapHtmlDownloadFilePath)))
                {
                    return false;
                }

                // Extraction overwrites files of the same name in WorldMap, and files from an
                // older archive that the new one lacks remain.
                if (!ExtractArchive(worldMapHtmlDownloadFilePath, _worldMapPath))
                {
                    return false;
                }

                // The URL is recorded only after a successful extraction, so a failure keeps the
                // old URL and the next call retries this part.
                _settingsService.CurrentWorldMapHtmlUrl = worldMap.HtmlZipUrl;
            }

            if (updateWorldMapImageFile)
            {
                // If the HTML part succeeded and this fails, the HTML URL is already saved, so the
                // next call fetches only the image.
                if (!(await DownloadItem(worldMap.ImageFullUrl, worldMapImageDownloadFilePath)))
                {
                    return false;
                }

                if (!MoveFile(worldMapImageDownloadFilePath, worldMapImageDestinationFilePath))
                {
                    return false;
                }

                _settingsService.CurrentWorldMapImageUrl = worldMap.ImageFullUrl;
            }

            return true;
        }

        /// <summary>
        /// Streams the response body into destinationFilePath, creating or truncating it. Any
        /// exception, including a non-success status, is reported and turns into false.
        /// </summary>
        private async Task<bool> DownloadItem(string uri, string destinationFilePath)
        {
            try
            {
                // A non-success status throws, so an error body is never written to the file
                // or reported as success.
                var response = await _businessService.BinaryDataHttpClient.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                using (var contentStream = await response.Content.ReadAsStreamAsync())
                using (var stream = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
                {
                    await contentStream.CopyToAsync(stream);
                }
            }
            catch (Exception objectException)
            {
                string exceptionLogMessage = "Exception occurred while downloading file. Exception: " + objectException?.Message;
                // Only the message of the original exception is kept, wrapped in a new
                // HttpRequestException for analytics.
                _analyticsService.TrackHandledException(new HttpRequestException(exceptionLogMessage));
                Logging.Log(LogLevel.Error, exceptionLogMessage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates each missing directory and deletes each listed file that exists. The first
        /// exception stops the loops, leaves the remaining entries untouched and returns false.
        /// </summary>
        private bool EnsureDirectoriesExistAndClearDownloads(string[] requiredDirectories, string[] filesToClear)
        {
            try
            {
                foreach (string requiredDirectory in requiredDirectories)
                {
                    if (!Directory.Exists(requiredDirectory))
                    {
                        Directory.CreateDirectory(requiredDirectory);
                    }
                }

                foreach (string filePath in filesToClear)
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
            catch (Exception objectException)
            {
                _analyticsService.TrackHandledException(objectException);
                Logging.Log(LogLevel.Error, "Exception occurred while creating directories or clearing existing files. " +
                    "Exception: " + objectException?.Message);
                return false;
            }

            return true;
        }

        private bool ExtractArchive(string zipPath, string destinationPath)
        {
            try
            {
                ZipFile.ExtractToDirectory(zipPath, destinationPath, true);
            }
            catch (Exception objectException)
            {
                _analyticsService.TrackHandledException(objectException);
                Logging.Log(LogLevel.Error, "Exception occurred while extracting. Exception: " + objectException?.Message);
                return false;
            }

            return true;
        }

        private bool MoveFile(string sourceFilePath, string destinationFilePath)
        {
            try
            {
                // The file is copied rather than moved, overwriting the earlier image. The staged
                // file stays until the next update clears it through
                // EnsureDirectoriesExistAndClearDownloads.
                File.Copy(sourceFilePath, destinationFilePath, true);
            }
            catch (Exception objectException)
            {
                _analyticsService.TrackHandledException(objectException);
                Logging.Log(LogLevel.Error, "Exception occurred while moving download. Exception: " + objectException?.Message);
                return false;
            }

            return true;
        }
    }
}
