/*
 * Builds labels for pages one through PagesCount, narrows them as the search text changes, and
 * turns a clicked label back into its page number, which it raises as a click event through the
 * injected UI events handler.
 */
#nullable disable
using Microsoft.AspNetCore.Components;
using MudBlazor;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quranRCL.Shared
{
    public partial class PagesList
    {
        [Parameter]
        public int PagesCount { get; set; }
        [Inject]
        IUIEventsHandler UIEventsHandler { get; set; }

        private List<int> pagesListItems = new List<int>();
        private IEnumerable<string> searchResult;
        private List<string> searchResultList= new List<string>();
        private string searchTxt;
        private string search
        {
            get => searchTxt;
            set
            {
                searchTxt = value;
                // Each assignment filters the full label list again, so the shown result never
                // depends on an earlier filter.
                searchResult= Filter(searchTxt, searchResultList);
            }
        }
        private IEnumerable<string> Filter(string value, List<string> inputList)
        {

            // if text field is empty, show complete list
            if (string.IsNullOrEmpty(value))
                return inputList;
            // Uses an ordinal, case-sensitive substring match, so typing 1 also keeps pages 10 and
            // 21.
            return inputList.Where(x => x.Contains(value));
        }
        protected async override Task OnInitializedAsync()
        {
            // This runs only at initialization, so a later PagesCount change does not rebuild the
            // list; a count of zero or less leaves it empty.
            for (int i = 1; i <= PagesCount; i++)
            {
                searchResultList.Add("الصفحة رقم : " + i);
            }
            searchResult = searchResultList;
        }
        private void pageListItemClick(string item)
        {
            // Splits the label at ": " and parses the second part, so the label for page 7 yields
            // "7" and raises the event for page 7.
            UIEventsHandler.OnEventRaised(UIEventsSenderType.PageListItem,int.Parse(item.Split(": ")[1]),UIEventType.Click);    
        }
    }
}
