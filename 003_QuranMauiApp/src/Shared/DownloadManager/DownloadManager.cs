using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.Logging;

namespace QuranMauiApp.Shared.DownloadManager;

public static class Extentions
{
    public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);
    public static bool IsNullOrWhiteSpaces(this string s) => string.IsNullOrWhiteSpace(s);
    public static bool IsValidString(this string s) => !s.IsNullOrEmpty() && !s.IsNullOrWhiteSpaces();
}

public class DownloadManager : Quran.Application.Shared.Common.Interfaces.IDownloadManager
{
    private HttpClient? Client;

    private const string AppDWFolder = "Downloads";
    public string DownloadPath { get; }
    readonly ILogger<DownloadManager> logger;

    IMediaElement? mediaElement;
    public DownloadManager(ILogger<DownloadManager> logger)
    {
        this.logger = logger;
        DownloadPath = Path.Combine(FileSystem.Current.CacheDirectory, AppDWFolder);
        logger.LogInformation("DownloadPath " + DownloadPath);
        CreateIfMissing(DownloadPath);
        Client = new HttpClient();
    }



    void CreateIfMissing(string path)
    {
        bool exists = Directory.Exists(path);

        if (!exists)
        {
            Directory.CreateDirectory(path);
        }
    }


    /// <summary>
    /// Use custom Http client service to download the file.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public void UseCustomHttpClient(HttpClient client)
    {
        if (client == null)
        {
            throw new ArgumentNullException("The client can't be null.");
        }

        // The previous client is disposed, so any caller still holding it can no longer use it.
        Client.Dispose();
        Client = null;
        Client = client;
    }

    /// <summary>
    /// Delete Song file from download folder.
    /// </summary>
    public void Delete(string file)
    {
        logger.LogInformation($"Delete file {file} is started ");
        var destinationFile = Path.Combine(DownloadPath, file);
        if (File.Exists(destinationFile))
        {
            File.Delete(destinationFile);
        }
        logger.LogInformation($"Delete file {file} is done successfully.");
    }

    /// <summary>
    /// Get all the download Songs.
    /// </summary>
    public string[] GetAllDownloadedFiles()
    {
        logger.LogInformation($"GetAllDownloadedFiles is started ");
        // Full paths are returned, not bare file names.
        var result = Directory.GetFiles(DownloadPath);
        logger.LogInformation($"GetAllDownloadedFiles end files count {result.Length}");
        return result;
    }

    /// <summary>
    /// Download a file from url
    /// </summary>
    /// <param name="file"> only file name don't need to include the dwnload folder  </param>
    /// <param name="url">file path on server</param>
    /// <param name="progress">from 0 to 100 </param>
    /// <param name="token">Cancellation Token </param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="Exception"></exception>
    public async Task<string> DownloadAsync(string file, string url,
        IProgress<double>? progress = null, CancellationToken token = default,
        bool cancelIfFileExists = true)
    {
        // With cancelIfFileExists set, an existing file is returned as is and nothing is fetched;
        // the argument check further down is skipped on this path.
        if (cancelIfFileExists && File.Exists(Path.Combine(DownloadPath, file)))
        {
            return Path.Combine(DownloadPath, file);
        }
        const int bufferSize = 2048;
        // the file should be downloaded with another name then rename  to target filename after the download is finished.
        // to avoid the Usecase of interrupt Or stoping the App while the Downloading is in progress
        var fileWriteTo = Path.Combine(DownloadPath, "_" + file);
        // A leftover temp file from an earlier interrupted run is removed before writing starts
        // again.
        if (File.Exists(fileWriteTo))
        {
            File.Delete(fileWriteTo);
        }
        logger.LogInformation($"Download file {file} from {url} is started ");
        if (!file.IsValidString() || !url.IsValidString())
        {
            throw new ArgumentNullException("the file and url parameters can't be null.");
        }



        // ResponseHeadersRead returns once the headers arrive, so the body is streamed in chunks
        // instead of being buffered in memory first.
        using (HttpResponseMessage response = await Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception($"Error in download: {response.StatusCode}");
            }

            // Without a Content-Length header, total becomes -1 and no progress is reported.
            long? total = response.Content.Headers.ContentLength ?? -1;
            using (Stream streamToReadFrom = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
            {
                long totalRead = 0L;
                byte[] buffer = new byte[bufferSize];
                bool isMoreToRead = true;

                using (FileStream output = new FileStream(fileWriteTo, FileMode.Create))
                {
                    do
                    {
                        // Cancellation is checked before every chunk; on cancel the temp file
                        // stays behind and is deleted on the next attempt.
                        token.ThrowIfCancellationRequested();

                        int read = await streamToReadFrom.ReadAsync(buffer, 0, buffer.Length, token);

                        if (read == 0)
                        {
                            isMoreToRead = false;
                        }
                        else
                        {
                            await output.WriteAsync(buffer, 0, read);

                            totalRead += read;
                            // Progress is the percentage of bytes read, for example 1024 of 4096
                            // bytes gives 25.
                            if (total > 0)
                                progress?.Report((((totalRead * 1d) / ((double)total * 1d) * 100)));
                        }
                    }
                    while (isMoreToRead);
                }

                // The temp file is renamed only after the output stream has closed, and overwrite
                // is true so an older copy of the file is replaced.
                File.Move(fileWriteTo, Path.Combine(DownloadPath, file), true);
                return Path.Combine(DownloadPath, file);
            }
        }
    }
}
