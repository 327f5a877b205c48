/*
 * Shows one download row and runs a single file download through the injected IDownloadManager for
 * the DownloadItem its owner passes in. The download starts in OnInitializedAsync when the item
 * sets AutoStartDownload, or from the start button. startDownload awaits DownloadAsync with the
 * shared progress reporter and token source. It then sets the message and its color and reports
 * downloaded, cancelled or error through OnFileDownloadStateChanged. The downloading and
 * downloaded flags choose which buttons and the spinner appear, and the close button reports
 * closed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using quranRCL.Shared.AudioPlayer;
using Quran.Application.Shared.Common.Interfaces;
using System;
using System.Threading.Tasks;

namespace quranRCL.Shared.DownloadManager
{
    public class DownloadItemComp : ComponentBase
    {
        [Inject]
        private ILogger<QuranAudioPlayer> Logger { get; set; } = default!;

        [Inject]
        private IDownloadManager DownloadManager { get; set; } = default!;

        /// <summary>
        /// Becomes true at the start of startDownload and false when DownloadAsync returns or
        /// throws, or when cancelDownload runs; while true, the cancel button and spinner are
        /// shown.
        /// </summary>
        private bool downloading = false;
        /// <summary>
        /// Becomes true only after a successful download, which removes the start button for good.
        /// </summary>
        private bool downloaded = false;
        /// <summary>
        /// Handed to every DownloadAsync call; OnInitializedAsync attaches its single handler.
        /// </summary>
        readonly Progress<double> progress = new Progress<double>();
        private string msgResult = "";
        private Color msgColor = Color.Info;
        private int progIntVal = 0;
        private string progVal = "-- %";
        /// <summary>
        /// One source serves the component's whole life; its token goes to DownloadAsync, and the
        /// catch block in startDownload reads IsCancellationRequested to tell a cancel from a
        /// failure.
        /// </summary>
        System.Threading.CancellationTokenSource source = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Builds a full-width grid cell holding a raised paper row. The numbers passed to each
        /// builder call are the positions Blazor uses to diff renders, so they must stay unique and
        /// keep their order.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudBlazor.MudGrid>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudBlazor.MudItem>(2);
                __builder2.AddComponentParameter(3, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(12));
                __builder2.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<MudBlazor.MudPaper>(5);
                    __builder3.AddComponentParameter(6, "Class", "d-flex flex-row align-center flex-grow-1 gap-4");
                    __builder3.AddComponentParameter(7, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(2));
                    __builder3.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        // The start button stays visible while a download runs; a second click is
                        // stopped by the check at the top of startDownload.
                        if (!downloaded)
                        {
                            __builder4.OpenComponent<MudBlazor.MudIconButton>(9);
                            __builder4.AddComponentParameter(10, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zm-8 2V5h2v6h1.17L12 13.17 9.83 11H11zm-6 7h14v2H5z\"/>");
                            __builder4.AddComponentParameter(11, "Class", "DonwloadButtons-Start");
                            __builder4.AddComponentParameter(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Func<System.Threading.Tasks.Task>(startDownload)));
                            __builder4.CloseComponent();
                        }

                        // The cancel button and spinner appear only during a download; the spinner
                        // is indeterminate, so it shows no percentage.
                        if (downloading)
                        {
                            __builder4.OpenComponent<MudBlazor.MudIconButton>(13);
                            __builder4.AddComponentParameter(14, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\" opacity=\".87\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm0 18c-4.41 0-8-3.59-8-8s3.59-8 8-8 8 3.59 8 8-3.59 8-8 8zm3.59-13L12 10.59 8.41 7 7 8.41 10.59 12 7 15.59 8.41 17 12 13.41 15.59 17 17 15.59 13.41 12 17 8.41z\"/>");
                            __builder4.AddComponentParameter(15, "Class", "DonwloadButtons-Cancel");
                            __builder4.AddComponentParameter(16, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(cancelDownload)));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(17, "          \n                                    ");
                            __builder4.OpenComponent<MudBlazor.MudProgressCircular>(18);
                            __builder4.AddComponentParameter(19, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Info));
                            __builder4.AddComponentParameter(20, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Small));
                            __builder4.AddComponentParameter(21, "Indeterminate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                            __builder4.CloseComponent();
                        }

                        // Message text and color come from startDownload; until then they are an
                        // empty string and Info.
                        __builder4.OpenComponent<MudBlazor.MudText>(22);
                        __builder4.AddComponentParameter(23, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(msgColor));
                        __builder4.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                        {
                            __builder5.AddContent(25, msgResult);
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(26, "\n                            ");
                        __builder4.OpenComponent<MudBlazor.MudIconButton>(27);
                        __builder4.AddComponentParameter(28, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                        __builder4.AddComponentParameter(29, "Class", "DonwloadButtons-Start object-left ");
                        __builder4.AddComponentParameter(30, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(hideDownload)));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        /// <summary>
        /// Receives each status change for Item; DownloadsManager binds it to its own handler.
        /// </summary>
        [Parameter]
        public EventCallback<DownloadEventArgs> OnFileDownloadStateChanged { get; set; }

        /// <summary>
        /// Must be set before initialization, because OnInitializedAsync and startDownload read it
        /// without a null check.
        /// </summary>
        [Parameter]
        public DownloadItem Item { get; set; }

        /// <summary>
        /// The handler is attached before any download can start. startDownload is called without
        /// await, so initialization completes and the first render happens while the download runs.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            progress.ProgressChanged += Progress_ProgressChanged;
            if (Item.AutoStartDownload)
            {
                startDownload();
            }
        }

        /// <summary>
        /// The custom format drops leading and trailing zeros: 42.5 gives "42.5 %" and 0.5 gives
        /// ".5 %".
        /// </summary>
        private async void Progress_ProgressChanged(object sender, double e)
        {
            progVal = e.ToString("##.##") + " %";
        }

        /// <summary>
        /// Signals the token held by the running DownloadAsync. The flags and progress text change
        /// here at once, so the click's re-render hides the cancel button. If DownloadAsync then
        /// throws, startDownload's catch block shows the cancel message and reports cancelled.
        /// </summary>
        private void cancelDownload()
        {
            source.Cancel();
            progVal = "";
            downloading = false;
        }

        /// <summary>
        /// Only reports closed; it neither cancels a running download nor hides anything itself,
        /// and leaves that to the owner.
        /// </summary>
        private void hideDownload()
        {
            invokeDownloadEvent(DownloadStatut.closed);
        }

        /// <summary>
        /// Returns the DownloadAsync result on success, and "" when a download is already running
        /// or the call throws.
        /// </summary>
        private async Task<string> startDownload()
        {
            // A download already running is not started a second time.
            if (downloading)
                return "";
            // Set before the first await, so a call arriving during the download takes the early
            // return.
            downloading = true;

            if (Item.FileUrl == "")
            {
                Logger.LogInformation($"Download cancelled empty url.");
            }

            Logger.LogInformation("Download request for " + Item.FileUrl + " ");

            string res = "";

            // The message is set before the await, and a re-render is queued through InvokeAsync
            // without waiting, so the row shows it while the file downloads.
            this.msgColor = Color.Default;
            this.msgResult = "جارٍ تحميل الملف الصوتي ...";
            InvokeAsync(async () =>
            {
                StateHasChanged();
            });

            try
            {

                res = await DownloadManager.DownloadAsync(Item.FileName, Item.FileUrl, progress, source.Token, Item.CancelIfFileExists);
                // On success the flags hide the start button, cancel button and spinner on the
                // next render, and the owner is told downloaded.
                downloaded = true;
                downloading = false;
                this.msgResult = "تم تحميل الملف بنجاح.";
                this.msgColor = Color.Info;
                invokeDownloadEvent(DownloadStatut.downloaded);
            }
            catch (Exception)
            {
                // Any exception lands here. The token alone picks the outcome, so a failure after
                // the cancel button was pressed is reported as cancelled.
                downloaded = false;
                downloading = false;

                if (source.Token.IsCancellationRequested)
                {
                    this.msgResult = "تم إلغاء تحميل الملف الصوتي.";
                    this.msgColor = Color.Info;
                    // The owner is notified through the component's dispatcher; the call is not
                    // awaited.
                    InvokeAsync(async () =>
                    {
                        invokeDownloadEvent(DownloadStatut.cancelled);
                    });
                }
                else
                {
                    this.msgResult = "لقد فشل تحميل الملف الصوتي. المرجو التحقق من الاتصال بالشبكة وإعادة المحاولة.";
                    this.msgColor = Color.Error;
                    InvokeAsync(async () =>
                    {
                        invokeDownloadEvent(DownloadStatut.error);
                    });
                }


            }
            InvokeAsync(async () =>
            {
                StateHasChanged();
            });

            return res;
        }

        /// <summary>
        /// Declared async void, so no caller waits for the owner's handler. The event copies Index
        /// and FileName from Item, which the owner uses to find its entry.
        /// </summary>
        private async void invokeDownloadEvent(DownloadStatut statut)
        {
            await OnFileDownloadStateChanged.InvokeAsync(new DownloadEventArgs
            {
                Index = Item.Index,
                FileName = Item.FileName,
                Statut = statut
            });
        }
    }
}
