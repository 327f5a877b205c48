/*
 * Contract for storing marks: adding, deleting and updating marks for a mushaf, loading and saving
 * them, and querying the marks, their word ids or the marks on given pages.
 */
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Models;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace quranRCL.Shared.Commun.Interfaces
{
    public interface IMarkManager
    {
        void Add(IMarkDTO mark, int mushafId);
        void Delete(IMarkDTO mark, int mushafId);
        Task<List<IMarkDTO>> GetMarkDTOList(int mushafId);
        List<Mark> GetMarks();
        List<int> GetMarksWordsIds();
        Task LoadStoredValues();
        Task SaveMarks();
        void SetMarksDefaultValues();
        Task Update(MarkDTO mark, int mushafId);
        Task UpdateTitle(MarkDTO mark, int mushafId);
        /// <summary>
        /// Returns the marks for the listed page numbers as a single string.
        /// </summary>
        string GetPageMarks(List<int> pagesNumList);
    }
}
