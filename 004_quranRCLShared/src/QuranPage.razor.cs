/*
 * Shows one page of a mushaf, starting with a placeholder and replacing it with word HTML once the
 * page is loaded. Loading fetches the page's words from IQuranDALService by pageNum and mushafId,
 * passes them through the JS function BL_getWordsFromApiHtmlPage, and stores the returned HTML.
 * LoadContentAsync then applies the page's marks from IMarkManager through BL_updateMark. Word
 * clicks write the chosen aya and word into the cascading AppState.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using quranRCL.Shared.Commun.Interfaces;
using Quran.Application.Shared.Common.Interfaces;

namespace quranRCL.Shared
{
    public partial class QuranPage: ComponentBase
    {
        [Inject] private IMarkManager MarksManager { get; set; }


        [Inject]
        private ILogger<QuranPage> Logger{ get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private IQuranDALService QuranDALService { get; set; }

        /// <summary>
        /// Cascaded from an ancestor; onWordEventClick writes the current selection into it.
        /// </summary>
        [CascadingParameter]
        private AppState AppState{ get; set; }
        [Parameter] public int pageNum { get; set; }
        private bool _hasContent;
        [Parameter]
        public bool HasContent
        {
            get { return _hasContent;}
            // Setting a value different from the current flag starts LoadContentAsync; _hasContent
            // itself is only set to true by loadPageContentAsync.
            set {
                if (value != _hasContent)
                {
                    LoadContentAsync();
                }
               }

        }
        [Parameter] public int mushafId { get; set; }

        string wordsHtmlContent;
        string elapsedMs;
        string messageAction;
        string messagePage;
        string messageWord;
        int firstWordId;
        int lastWordId;
        string[] selectedAya = new string[4];
        string[] selected;

        bool isReadyToTouch;
        int selectedWordId;
        [Parameter] public EventCallback<int> OnSelectedWordChanged { get; set; }

        bool finishLoading = false;

        protected override async Task OnInitializedAsync()
        {
            // The placeholder is only shown until loadPageContentAsync replaces wordsHtmlContent.
            if (!_hasContent)
            {
                wordsHtmlContent = "<div class=\"emptyPage word-loading\"><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/>........قيد المعالجة......<br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/></div>";
            }

        }

        public bool IsBottomMenuVisible { get; set; } = false;
        public bool IsContextualBottomMenuVisible { get; set; } = false;

        private async Task onclick()
        {
            this.JS.InvokeVoidAsync("BL_showBottomMenu");

            // Page 1 is never fetched here or in LoadContentAsync, because both require pageNum
            // above 1.
            if (!_hasContent && (pageNum > 1))
            {
                await loadPageContentAsync();
            }
        }

        private async Task loadPageContentAsync()
        {
            // Loaded content of 20 characters or fewer does not count as loaded, so a 5-character
            // result is fetched again.
            if (_hasContent && this.wordsHtmlContent != null && this.wordsHtmlContent.Length > 20){return;}

            string wordsHtmlContentPage = await this.QuranDALService.GetQuranPageWordsContentByPageNum(pageNum, mushafId);

            // The rendered HTML is the string returned by the JS function, not the raw DAL result.
            this.wordsHtmlContent = await JS.InvokeAsync<string>("BL_getWordsFromApiHtmlPage", wordsHtmlContentPage, pageNum);
            _hasContent = true;
            StateHasChanged();

        }

        public async Task LoadContentAsync()
        {
            // Runs when nothing is loaded, or when the loaded content is shorter than 20
            // characters; with content of 20 or more characters nothing happens.
            if (!_hasContent || ( _hasContent && wordsHtmlContent != null && wordsHtmlContent.Length <20 ))
            {
                
                if (pageNum > 1)
                {  
                    Logger.LogInformation("LoadContentAsync, loading page {0}", pageNum);

                    await loadPageContentAsync();

                    UpdateMarksAsync();
                      
                }
               
            }
          
        }

        private async Task UpdateMarksAsync()
        {
            try
            {
                string markChain = this.MarksManager.GetPageMarks(new List<int>() { pageNum });

                Logger.LogInformation("marks:" + markChain);

                if (markChain != ""){ 
                    // Marks are comma-separated, each holding ';'-separated parts: "a;b,c;d" gives
                    // BL_updateMark("a","b") and then BL_updateMark("c","d").
                    string[] marks = markChain.Split(",");
                    foreach (string mark in marks){
                        string[] markparts = mark.Split(";");

                        await this.JS.InvokeVoidAsync("BL_updateMark", markparts[0], markparts[1]);

                    }
                }
            }
            catch (Exception ex)
            {
                // A mark with no ';' makes markparts[1] throw; it is logged here and the remaining
                // marks are not applied.
                Logger.LogError(ex, "UpdateMarks");
            }
        }

        protected async void onWordEventClick(int wordId, int ayaId)
        {

            this.AppState.SelectedAyaId = ayaId;
            this.AppState.SelectedWord.WordID = wordId;
        }
    }
}
