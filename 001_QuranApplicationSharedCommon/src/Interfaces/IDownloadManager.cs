/*
 * Contract for downloading, listing and deleting files. DownloadAsync returns a string, may report
 * progress as a double, takes a cancellation token and defaults cancelIfFileExists to true.
 */
namespace Quran.Application.Shared.Common.Interfaces;

using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

public interface IDownloadManager
{
    string DownloadPath {get; }
    Task<string> DownloadAsync(string file, string url, IProgress<double> progress = null, CancellationToken token = default, bool cancelIfFileExists = true);
    void UseCustomHttpClient(HttpClient client);
    void Delete(string file);

    string[] GetAllDownloadedFiles();

}
