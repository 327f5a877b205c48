/*
 * Keeps the user's bookmarks ("marks") in an in-memory list and persists the whole list as JSON in
 * browser local storage under the key "Mark". LoadStoredValues has to run first. Until it either
 * deserializes the stored JSON or falls back to four default marks, marksList is null. Add,
 * Delete, Update and UpdateTitle change that list and then call SaveMarks to write it back in
 * full. The query methods read the same list.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using quranRCL.Shared.Commun.Interfaces;
using Blazored.LocalStorage;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.Models;
using Quran.Application.Shared.Common.ModelsDTO;
namespace quranRCL.Shared.Managers
{
    public class MarksManager : IMarkManager
    {
        ILocalStorageService localStorage;
        /// <summary>
        /// The shared list behind every method; null before LoadStoredValues.
        /// </summary>
        List<IMarkDTO> marksList;
        /// <summary>
        /// Holds the deserialized concrete marks; marksList is built from it by casting each
        /// element to IMarkDTO.
        /// </summary>
        List<MarkDTO> markDTOs = new List<MarkDTO>();

        IQuranDALService quranDALService;
        private readonly ILogger<MarksManager> logger;

        public MarksManager(ILocalStorageService localStorage
            , IQuranDALService quranDALService
            , ILogger<MarksManager> logger
            )
        {
            this.logger = logger;
            this.quranDALService = quranDALService;
            this.localStorage = localStorage;
        }
        public List<Mark> GetMarks()
        {
            // Copies only MarkId, Title, DateUpdate, WordID and WordsPreview into each Mark;
            // SuraTitle, AyaNum and PageNum are not carried over.
            return marksList.Select(z => new Mark { MarkId=z.MarkId, Title=z.Title, DateUpdate=z.DateUpdate, WordID=z.WordID,WordsPreview=z.WordsPreview }).ToList();
        }
        public string GetPageMarks(List<int> pagesNumList)
        {
            if(marksList == null)
            {
                return "";
            }
            // Each mark on the given pages becomes "wordId;title", and semicolons in the title
            // become spaces so the separator stays unique. Example: WordID 120 titled "a;b" on
            // page 3 and WordID 7 titled "c" on page 4, with pages [3,4], give "120;a b,7;c".
            List<string> markList = marksList.Where(z => pagesNumList.Contains(z.PageNum)).Select(z => z.WordID.ToString() + ";" + z.Title.Replace(';', ' ')).ToList();
            // Both the unloaded case and the no-match case return an empty string.
            if (markList.Count() > 0)
            {
                return string.Join(',', markList);
            }
            else
            {
                return "";
            }
        }
        public async Task<List<IMarkDTO>> GetMarkDTOList(int mushafId)
        {
            int c = marksList.Count();
            return marksList;
        }
        public List<int> GetMarksWordsIds()
        {
            return marksList.Select(z => z.WordID).ToList();
        }
        public async Task LoadStoredValues()
        {
            logger.LogInformation("LoadStoredValues marks.");
            // Returns null when nothing has been stored under "Mark", which sends control to the
            // defaults branch.
            var marksJson = await localStorage.GetItemAsync<string>("Mark");
            if (marksJson != null)
            {
                markDTOs = JsonConvert.DeserializeObject<List<MarkDTO>>(marksJson);
                marksList = markDTOs.Select(z => (IMarkDTO)z).ToList();
            }
            else
            {
                // The defaults stay in memory only; storage is written the next time SaveMarks
                // runs.
                SetMarksDefaultValues();
                logger.LogInformation("markslist count:" + marksList.Count().ToString());
            }
        }
        public void SetMarksDefaultValues()
        {
            logger.LogInformation("SetMarksDefaultValues started.");
            // The four defaults take MarkIds 1 to 4 with WordID 0 and PageNum 0, so the next Add
            // that assigns an id gives 5.
            marksList = new List<IMarkDTO>();
            marksList.Add(new MarkDTO { MarkId = 1, Title = "تلاوة",  WordsPreview = "", SuraTitle = "", AyaNum = 0, PageNum = 0, DateUpdate = DateTime.Now,WordID=0 });
            marksList.Add(new MarkDTO { MarkId = 2, Title = "حفظ",WordsPreview=" "  ,SuraTitle= " ", AyaNum = 0, PageNum = 0, DateUpdate = DateTime.Now, WordID = 0 });
            marksList.Add(new MarkDTO { MarkId = 3, Title = "ورد يومي", WordsPreview = " ", SuraTitle = " ", AyaNum = 0, PageNum = 0, DateUpdate = DateTime.Now, WordID = 0 });
            marksList.Add(new MarkDTO { MarkId = 4, Title = "قيام", WordsPreview = " ", SuraTitle = " ", AyaNum = 0, PageNum = 0, DateUpdate = DateTime.Now, WordID = 0 });
        }

        public async Task SaveMarks()
        {
            // Nothing is written while the list has not been loaded; the log line is written
            // either way.
            if (marksList != null)
            {
                var marksJson = JsonConvert.SerializeObject(marksList);
                await localStorage.SetItemAsync("Mark", marksJson);
            }
            logger.LogInformation("Save Marks to local storage finished.");
        }
        public void Add(IMarkDTO mark, int mushafId)
        {
            if(mark.MarkId == 0)
            {
                // MarkId 0 marks a new entry and gets the highest id plus one. Example: ids 1, 2
                // and 4 give 5, and an empty list gives 1. A nonzero id is kept as passed.
                mark.MarkId = marksList.Count()==0 ? 1 : marksList.Max(z => z.MarkId) + 1;
            }
            marksList.Add(mark);
            SaveMarks();
        }
        public void Delete(IMarkDTO mark, int mushafId)
        {
            // Matches by MarkId. With no match, existingMark is null, Remove finds nothing and the
            // list is unchanged, but it is still saved.
            var existingMark = marksList.Where(e => e.MarkId == mark.MarkId).FirstOrDefault();
            marksList.Remove(existingMark);
            SaveMarks();
        }
        public async Task Update(MarkDTO mark, int mushafId)
        {
           // Copies every field except MarkId and stamps DateUpdate with the current time instead
           // of the incoming value. An unknown id changes nothing and saves nothing.
           var existingMark= marksList.Where(e => e.MarkId==mark.MarkId).FirstOrDefault();
            if (existingMark != null)
            {
                existingMark.Title = mark.Title;
                existingMark.WordsPreview = mark.WordsPreview;
                existingMark.SuraTitle = mark.SuraTitle;
                existingMark.AyaNum = mark.AyaNum;
                existingMark.PageNum = mark.PageNum;
                existingMark.DateUpdate = DateTime.Now;
                existingMark.WordID=mark.WordID;
                await SaveMarks();
            }
        }
        public async Task UpdateTitle(MarkDTO mark,int mushafId)
        {
            // Changes only the title and the timestamp; other fields keep their stored values.
            var existingMark = marksList.Where(e => e.MarkId == mark.MarkId).FirstOrDefault();
            if (existingMark != null)
            {
                existingMark.Title = mark.Title;
                existingMark.DateUpdate=DateTime.Now;
                await SaveMarks();
            }
        }
    }
}
