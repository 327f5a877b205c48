/*
 * Holds the queue of file downloads and renders a DownloadItemComp for each entry whose status is
 * pending or the enum default. At initialization it publishes itself through the cascaded AppState
 * and reads the download path and the list of downloaded files from IDownloadManager.
 * LoadAudioFile answers from local files first, then reuses a pending entry for the same URL, and
 * otherwise queues a new one that starts by itself. Item components report back through
 * OnFileDownloadStateChanged, which updates the entry, raises FileDownloaded on success and drops
 * cancelled entries.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using Quran.Application.Shared.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quranRCL.Shared.DownloadManager
{
    public class DownloadsManager : ComponentBase
    {
        [Inject]
        private ILogger<DownloadsManager> Logger { get; set; } = default!;

        [Inject]
        private IDownloadManager DownloadManager { get; set; } = default!;

        [CascadingParameter]
        private AppState AppState { get; set; } = default!;


        public string DownloadPath { get; set; }
        /// <summary>
        /// Raised with the Index of an entry whose component reported downloaded.
        /// </summary>
        public event EventHandler<int>? FileDownloaded;
        /// <summary>
        /// Created in OnInitializedAsync; the render loop and LoadAudioFile expect it to be set.
        /// </summary>
        private List<DownloadItem> DWQueue;
        /// <summary>
        /// Snapshot of downloaded file paths, refreshed at initialization and after every reported
        /// status change.
        /// </summary>
        private List<string> localFiles;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudBlazor.MudPaper>(0);
            __builder.AddComponentParameter(1, "Class", "d-flex flex-row align-center flex-grow-1 gap-4");
            __builder.AddComponentParameter(2, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(2));
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                foreach (var item in DWQueue)
                {
                    // Entries marked downloaded or error, and removed cancelled ones, stop
                    // rendering, so their components and messages go away. A closed entry that is
                    // still pending keeps rendering, inside a div whose class is hidden.
                    if (item.Statut == DownloadStatut.pending || item.Statut == default(DownloadStatut))
                    {

                        __builder2.OpenElement(4, "div");
                        __builder2.AddAttribute(5, "class", item.CssClass);

                        __builder2.OpenComponent<quranRCL.Shared.DownloadManager.DownloadItemComp>(6);
                        __builder2.AddComponentParameter(7, "Item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<quranRCL.Shared.DownloadManager.DownloadItem>(item));
                        __builder2.AddComponentParameter(8, "OnFileDownloadStateChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<DownloadEventArgs>>(
                            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<quranRCL.Shared.DownloadManager.DownloadEventArgs>(this, new Action<DownloadEventArgs>(OnFileDownloadStateChanged))));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                    }

                }
            }
            ));
            __builder.CloseComponent();
        }
        /// <summary>
        /// Publishes this instance as AppState.DownloadsManager, so a cascaded AppState must be
        /// present.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            AppState.DownloadsManager = this;
            DownloadPath = DownloadManager.DownloadPath;
            localFiles = DownloadManager.GetAllDownloadedFiles().ToList();
            DWQueue = new List<DownloadItem>();
        }

        private async void OnFileDownloadStateChanged(DownloadEventArgs args)
        {
            // Items are matched by file name, so two queued items with the same name are handled
            // as the latest one, the one a new request added.
            var itemChanged = DWQueue.Where(z => z.FileName == args.FileName).LastOrDefault();
            // Closing is handled before the null check, for an item still in the queue.
            if (args.Statut == DownloadStatut.closed && itemChanged != null)
            {
                itemChanged.CssClass = "hidden";
                InvokeAsync(() =>
                {
                    StateHasChanged();
                });
                return;
            }

            if (itemChanged == null)
            {
                return;
            }
            // Recording the status takes downloaded and error entries out of the render loop.
            itemChanged.Statut = args.Statut;
            if (args.Statut == DownloadStatut.downloaded)
            {
                FileDownloaded?.Invoke(this, itemChanged.Index);
            }

            // Removing cancelled entries lets a later LoadAudioFile for the same URL queue a new
            // one.
            if (args.Statut == DownloadStatut.closed || args.Statut == DownloadStatut.cancelled)
            {
                DWQueue.Remove(itemChanged);
            }
            // Refreshing here lets LoadAudioFile's local check find a file that has just finished.
            localFiles = DownloadManager.GetAllDownloadedFiles().ToList();
            Logger.LogInformation($"New statut download file:{args.FileName} statut:{args.Statut}");
            InvokeAsync(() =>
            {
                StateHasChanged();
            });

        }

        /// <summary>
        /// Never waits for a download: it returns downloaded for a local file, or pending for a
        /// queued or newly queued one. index is echoed by FileDownloaded, fileSrc is the URL,
        /// filePath is searched for in local paths and fileName names the entry.
        /// </summary>
        public DownloadStatut LoadAudioFile(int index, string fileSrc, string filePath, string fileName)
        {


            // Substring match, so filePath only has to occur somewhere in a stored path.
            if (localFiles.Where(z => z.Contains(filePath)).Count() != 0)
            {
                return DownloadStatut.downloaded;
            }

            // The latest entry for the URL counts, as in OnFileDownloadStateChanged. When the URL
            // is not queued, LastOrDefault gives the enum's default value, which passes this check
            // only if pending is that default.
            var itemState = DWQueue.Where(z => z.FileUrl == fileSrc).Select(z => z.Statut).LastOrDefault();
            if (itemState == DownloadStatut.pending)
            {
                return itemState;
            }

            // AutoStartDownload makes the new component start in its OnInitializedAsync, and
            // pending keeps it in the render loop.
            DWQueue.Add(new DownloadItem
            {
                Index = index,
                FileName = fileName,
                FileDescription = fileName,
                FileUrl = fileSrc,
                CancelIfFileExists = true,
                AutoStartDownload = true,
                Statut = DownloadStatut.pending
            });
            Logger.LogInformation("dwQueue updated with new file.");
            InvokeAsync(() =>
            {
                StateHasChanged();
            });

            return DownloadStatut.pending;
        }


    }
}
