/*
 * Keeps the list of page numbers 1..PagesCount and loads the content of the QuranPage components
 * it references. Setting ListhasChanged to true loads every valid page in PagesList, and
 * updatePage loads a single page. Per-page flags mean each page is loaded at most once unless a
 * load fails.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using quranRCL.Shared.Commun.Interfaces;
using Quran.Application.Shared.Common.Interfaces;

namespace quranRCL.Shared
{
    public partial class QuranPageList: ComponentBase
    {

        [Parameter] public int MushafId { get; set; }
        [Parameter] public int PagesCount { get; set; }

        private bool _listHasChanged ;
        [Parameter]
        public bool ListhasChanged 
        {
            get { return _listHasChanged; }
            set
            {
                // Loading starts before the new value is stored, so the getter still returns the
                // old value while updatePages runs.
                if (value == true)
                {
                    updatePages(); 
                }

                _listHasChanged = value;
            }
        }
        [Parameter] public List<int> PagesList { get; set; }
        public List<int> AllPagesNumList { get; set; }

        /// <summary>
        /// Indexed by page number minus one, so page 1 uses slot 0; null entries in _refs are
        /// skipped.
        /// </summary>
        private readonly QuranPage[] _refs = new QuranPage[1000];
        private readonly bool[] _isContentLoaded = new bool[1000];
        private readonly bool[] _isContentLoading = new bool[1000];

        protected override async Task OnInitializedAsync()
        {
            initPageList();
        }

        private void initPageList()
        {
            AllPagesNumList = new List<int>();
            // PagesCount of 3 gives AllPagesNumList [1, 2, 3]; zero or less gives an empty list.
            for (int i = 0; i < PagesCount; i++)
            {
                AllPagesNumList.Add(i + 1);
            }
        }

        public async Task updatePages()
        {
            if (AllPagesNumList == null)
            {
               initPageList();
            }

            foreach(int pagenum in this.PagesList)
            {
                // Page numbers outside 1..PagesCount are ignored rather than used as indexes.
                if (pagenum >= 1  && pagenum <= PagesCount)  
                { 
                    int index = pagenum - 1;
                    if (_refs[index] != null && !_isContentLoaded[index] && !_isContentLoading[index])
                    {
                        // The flag is set before the await, so a call that overlaps this one skips
                        // the same page instead of loading it twice.
                        _isContentLoading[index] = true;
                        try
                        {
                            await _refs[index].LoadContentAsync();
                            // Only reached when LoadContentAsync completes without throwing, so a
                            // failed page stays eligible for another load.
                            _isContentLoaded[index] = true;
                        }
                        finally
                        {
                            // Cleared on failure too, so a later call loads the page again.
                            _isContentLoading[index] = false;
                        }
                    }
                }
            }
        }

        public async Task updatePage(int pagenum)
        {
            // Uses the same range check, flags and failure handling as updatePages, but for a
            // single page.
            if (pagenum >= 1 && pagenum <= PagesCount)
            {
                int index = pagenum - 1;
                if (_refs[index] != null && !_isContentLoaded[index] && !_isContentLoading[index])
                {
                    _isContentLoading[index] = true;
                    try
                    {
                        await _refs[index].LoadContentAsync();
                        _isContentLoaded[index] = true;
                    }
                    finally
                    {
                        _isContentLoading[index] = false;
                    }
                }
            }

        }


    }

}
