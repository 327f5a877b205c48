/*
 * Builds a mushaf description from its MushafDTOdb row and adds a page count taken from the Words
 * table.
 */
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using QuranMauiApp.Models;

namespace QuranMauiApp.Data.Repositories
{
    public class MushafRepository
    {

        DbManager dbManager;

        public MushafRepository(DbManager dbManager)
        {

            this.dbManager = dbManager;
        }

        /// <summary>
        /// The method has no await; both queries run synchronously.
        /// </summary>
        public async Task<IMushafDTO> GetMushafDTOAsync(int mushafId)
        {

            // For an unknown mushafId, FirstOrDefault gives null, and the property reads in the
            // initializer below then throw a NullReferenceException.
            var mushafDTO = dbManager.Database.Table<MushafDTOdb>().Where(z => z.MushafId == mushafId).FirstOrDefault();
            // Pages are counted as the distinct PageQuranPageID values among this mushaf's words.
            // For example, words on pages 1, 1, 2 and 5 give 3, and a page with no words is not
            // counted.
            int pagesCount = dbManager.Database.Table<WordDTOdb>().Where(z => z.MushafId == mushafId).Select(z=> z.PageQuranPageID).Distinct().Count();
            return new MushafDTO()
            {
                MushafId = mushafDTO.MushafId,
                VersionName = mushafDTO.VersionName,
                UpdateDate = mushafDTO.UpdateDate,
                Description = mushafDTO.Description,
                MushafUniqueName = mushafDTO.MushafUniqueName,
                Name = mushafDTO.Name,
                Riwaya = mushafDTO.Riwaya,
                Numbering = mushafDTO.Numbering,
                PagesCount =pagesCount,
            };
        }
          
    }
}
