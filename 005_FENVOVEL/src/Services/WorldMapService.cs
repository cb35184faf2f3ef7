/*
 * Keeps a local copy of the world map, an HTML bundle unpacked from a zip plus a full-size PNG, in
 * folders under MyDocuments. GetLatestWorldMapAsync drives the flow: it decides which part is
 * stale, prepares the folders, downloads into Download, then extracts or copies into WorldMap.
 * Each source URL is saved to settings only after its part succeeds. IsWorldMapAvailableAsync
 * reads those saved URLs. The helpers report exceptions to analytics and log them, then return
 * false instead of throwing.
 */
using System.IO.Compression;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Models.Data;
using Path = System.IO.Path;
using File = System.IO.File;
using Microsoft.Maui.Networking;
using System;
using BraroNix.Logging;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using BraroNix.Extensions;

namespace FENVOVEL.Services;

public class WorldMapService : IWorldMapService
{
    private readonly IAnalyticsService _analyticsService;
    private readonly IBusinessService _businessService;
    private readonly ISettingsService _settingsService;
    /// <summary>
    /// Download holds temporary files; WorldMap holds the extracted bundle and the image.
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
    /// GetLatestWorldMapAsync checks for this file to detect a missing or deleted install.
    /// </summary>
    public string WorldMapHtmlIndexPath => Path.Combine(_worldMapPath, "index.html");


    /// <summary>
    /// Availability is judged only from the stored URLs, not from files on disk; both must be
    /// non-empty.
    /// </summary>
    public Task<bool> IsWorldMapAvailableAsync()
    {
        var isAvailable = !string.IsNullOrEmpty(_settingsService.CurrentWorldMapHtmlUrl) && !string.IsNullOrEmpty(_settingsService.CurrentWorldMapImageUrl);
        return Task.FromResult(isAvailable);
    }

    public async Task<bool> GetLatestWorldMapAsync(WorldMap worldMap)
    {
        // Unknown network state is let through, so only a known lack of internet blocks the
        // attempt. A missing URL for either part also returns false.
        if (string.IsNullOrEmpty(worldMap?.HtmlZipUrl) || string.IsNullOrEmpty(worldMap?.ImageFullUrl)
            || (Connectivity.NetworkAccess != NetworkAccess.Internet && Connectivity.NetworkAccess != NetworkAccess.Unknown))
            return false;

        var downloadedWorldMapHtmlUrl = _settingsService.CurrentWorldMapHtmlUrl;
        var downloadedWorldMapImageUrl = _settingsService.CurrentWorldMapImageUrl;
        // A URL that differs from the stored one marks that part as stale. For example, a new
        // ImageFullUrl with the same HtmlZipUrl downloads only the image.
        var updateWorldMapHtmlFile = !worldMap.HtmlZipUrl.Equals(downloadedWorldMapHtmlUrl);
        var updateWorldMapImageFile = !worldMap.ImageFullUrl.Equals(downloadedWorldMapImageUrl);

        // Without index.html, both parts are fetched whatever the stored URLs say.
        if (!File.Exists(WorldMapHtmlIndexPath))
        {
            updateWorldMapHtmlFile = true;
            updateWorldMapImageFile = true;
        }

        // Nothing changed, so the call succeeds without touching disk.
        if (!updateWorldMapHtmlFile && !updateWorldMapImageFile)
            return true;

        var worldMapHtmlDownloadFilePath = Path.Combine(_downloadPath, "worldmap_html.zip");
        var worldMapImageDownloadFilePath = Path.Combine(_downloadPath, "full_world_map.png");
        var worldMapImageDestinationFilePath = Path.Combine(_worldMapPath, "full_world_map.png");
        // Leftover files from an earlier run are deleted before downloading. A failure here stops
        // the update before any download.
        if (!EnsureDirectoriesExistAndClearDownloads([_downloadPath, _worldMapPath], [worldMapHtmlDownloadFilePath, worldMapImageDownloadFilePath]))
            return false;

        // The HTML part runs first. If it fails, the image is not tried and the stored URL stays
        // unchanged, so the next call retries.
        if (updateWorldMapHtmlFile)
        {
            if (!await DownloadItem(worldMap.HtmlZipUrl, worldMapHtmlDownloadFilePath)
                || !ExtractArchive(worldMapHtmlDownloadFilePath, _worldMapPath))
                return false;

            _settingsService.CurrentWorldMapHtmlUrl = worldMap.HtmlZipUrl;
        }

        // The image is placed in the WorldMap folder beside the extracted HTML.
        if (updateWorldMapImageFile)
        {
            if (!await DownloadItem(worldMap.ImageFullUrl, worldMapImageDownloadFilePath)
                || !MoveFile(worldMapImageDownloadFilePath, worldMapImageDestinationFilePath))
                return false;

            _settingsService.CurrentWorldMapImageUrl = worldMap.ImageFullUrl;
        }

        return true;
    }

    /// <summary>
    /// A non-success status makes EnsureSuccessStatusCode throw into the catch. The body is
    /// streamed asynchronously into the file, and FileMode.Create replaces any existing file.
    /// </summary>
    private async Task<bool> DownloadItem(string uri, string destinationFilePath)
    {
        try
        {
            var responseMessage = await _businessService.BinaryDataHttpClient.GetAsync(uri);
            responseMessage.EnsureSuccessStatusCode();
            await using var contentStream = await responseMessage.Content.ReadAsStreamAsync();
            await using var fileStream = new FileStream(
                destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true);
            await contentStream.CopyToAsync(fileStream);
        }
        catch (Exception ex)
        {
            // Show no message to the user, because we would need to show a alert via Task.Run when we are not on the main thread. This is aggressive.
            var errorMessage = $"Exception occurred while downloading file. Exception: {ex?.Message}";
            // The message is wrapped in an HttpRequestException for analytics and also written to
            // the log.
            _analyticsService.TrackHandledException(new HttpRequestException(errorMessage));
            errorMessage.Log();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Creates any missing directory, then deletes each listed file that exists. Any exception
    /// returns false.
    /// </summary>
    private bool EnsureDirectoriesExistAndClearDownloads(string[] requiredDirectories, string[] filesToClear)
    {
        try
        {
            foreach (var requiredDirectory in requiredDirectories)
            {
                if (!Directory.Exists(requiredDirectory))
                    Directory.CreateDirectory(requiredDirectory);
            }

            foreach (var fileToClear in filesToClear)
            {
                if (File.Exists(fileToClear))
                    File.Delete(fileToClear);
            }
        }
        catch (Exception ex)
        {
            _analyticsService.TrackHandledException(ex);
            $"Exception occurred while creating directories or clearing existing files. Exception: {ex?.Message}".Log();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Overwrite is on, so files with the same names are replaced. Files from an earlier archive
    /// that the new one lacks stay in place.
    /// </summary>
    private bool ExtractArchive(string zipPath, string destinationPath)
    {
        try
        {
            ZipFile.ExtractToDirectory(zipPath, destinationPath, true);
        }
        catch (Exception ex)
        {
            _analyticsService.TrackHandledException(ex);
            $"Exception occurred while extracting. Exception: {ex?.Message}".Log();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies with overwrite, leaving the source in the Download folder until the next update
    /// clears it.
    /// </summary>
    private bool MoveFile(string sourceFilePath, string destinationFilePath)
    {
        try
        {
            File.Copy(sourceFilePath, destinationFilePath, true);
        }
        catch (Exception ex)
        {
            _analyticsService.TrackHandledException(ex);
            $"Exception occurred while moving download. Exception: {ex?.Message}".Log();
            return false;
        }

        return true;
    }
}
