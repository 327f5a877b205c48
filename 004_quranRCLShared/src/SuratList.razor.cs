/*
 * Shows the surahs passed in SuratItems as a searchable list and opens an AyaDialog for a chosen
 * surah. At initialization, each item is copied into a SuraDTO built for display. The search
 * setter then filters that copied list by title or surah number. OpenDialog passes a surah's
 * number, title and verse count to the injected dialog service.
 */
#nullable disable
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using quranRCL.Shared;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Domain.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quranRCL.Shared
{
    public partial class SuratList
    {
        [Parameter]
        public List<ISuraDTO> SuratItems { get; set; }
        [Inject]
        IUIEventsHandler UIEventsHandler { get; set; }
        [Inject]
        IDialogService Dialog{ get; set; }
        [Inject]
        ILogger<QuranApp> Logger { get; set; }

        private IEnumerable<ISuraDTO> searchResult;
        private string searchTxt;
        private string search
        {
            get => searchTxt;
            set
            { 
                searchTxt = value;
                // Filters the prepared copy list again on each change, so clearing the text brings
                // back every item.
                searchResult = Filter(searchTxt, searchResultList);
            }
        }
        
        private List<ISuraDTO> searchResultList;

        /// <summary>
        /// Matches the text anywhere in the decorated title or in the surah number's string form,
        /// ignoring case, so searching "11" keeps surahs 11, 111 and 114.
        /// </summary>
        private IEnumerable<ISuraDTO> Filter(string value, List<ISuraDTO> inputList)
        {

            // if text field is empty, show complete list
            if (string.IsNullOrEmpty(value))
                return inputList;
            return inputList.Where(x =>
                x.SuraTitle.Contains(value, StringComparison.InvariantCultureIgnoreCase) ||
                x.SuraNum.ToString().Contains(value, StringComparison.InvariantCultureIgnoreCase)
                );

        }
        protected async override Task OnInitializedAsync()
        {
            // When no items are passed, both lists are set to an empty list, so the search and the
            // display still have a non-null source.
            if (SuratItems == null)
            {
                Logger.LogInformation("SuratItems null.");
                searchResultList = new List<ISuraDTO>();
                searchResult = searchResultList;
                return;
            }
            
            Logger.LogInformation("SuratList is charged surat count "+ SuratItems.Count().ToString());
            // Builds new SuraDTO copies, leaving SuratItems untouched, so the search also matches
            // the added prefix and the Meccan/Medinan label. A SuraType of Makiya shows "مكية"; any
            // other value shows "مدنية".
            searchResultList = SuratItems.Select(x=>(ISuraDTO) new SuraDTO() { SuraTitle="سورة   "+x.SuraTitle+"   "+(x.SuraType==SuraTypeEnum.Makiya?" - مكية - ":" - مدنية - ")+" " ,
                PageNum=x.PageNum,SuraType=x.SuraType,SuraNum=x.SuraNum,SuraInfoTxt=x.SuraInfoTxt,SuraId=x.SuraId,AyatCount=x.AyatCount,})
                .ToList();
            searchResult = searchResultList;
        }
        private void OpenDialog(int suraNum,string suraTitle,int ayatCount)
        {
            // The dialog has a close button and no header.
            var options = new DialogOptions { CloseButton = true,NoHeader =true};
            var parameters = new DialogParameters();
            // MudBlazor binds these values to the dialog's parameters by name, so each key must
            // match a parameter name on AyaDialog.
            parameters.Add("ayatCount", ayatCount);
            parameters.Add("suraNum", suraNum);
            parameters.Add("suraTitle", suraTitle);
            Dialog.Show<AyaDialog>("آية", parameters, options);
        }
    }
}
