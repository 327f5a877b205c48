/*
 * Reads Quran page content for a mushaf in two forms: decrypted Word entities for one page, and
 * precomputed page text from PageTextContents. saveAllQuranPagesWordsContent builds each page's
 * content from its words through QuranPage.getQuranPageWordsBlazorContent and stores it in the
 * QuranPageContentDTOdb table. All access goes through the shared DbManager connection.
 */
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Domain.Commun.Extensions;
using Quran.Domain.Entities;
using Quran.Domain.Utilities;
using QuranMauiApp.Models;

namespace QuranMauiApp.Data.Repositories
{
    public class QuranPageRepository
    {
        DbManager dbManager;

        public QuranPageRepository(DbManager dbManager)
        {
            this.dbManager = dbManager;
            GetQuranPageWordsEntitiesByPageNum(100,  1);
        }
        public List<Word> GetQuranPageWordsEntitiesByPageNum(int pageNum, int mushafId)
        {
            // GROUP BY w.WordId keeps one row per word even if a join matches more than once.
            var sql = @"
                SELECT w.WordId,
                    w.ContentTxt,
                    w.AdditionalContent,
                    w.WordType,
                    w.OrderNum,
                    p.PageNum,
                    w.PageQuranPageID,
                    a.AyaId,
                    a.AyaTxtId,
                    w.MushafId
                FROM Words as w
                    join Ayas as a on w.AyaId = a.AyaId
                    join QuranPages as p on p.QuranPageID = w.PageQuranPageID
                WHERE w.MushafId = ?
                    and p.PageNum = ?
                GROUP BY w.WordId;
            ";

            // ContentTxt and AdditionalContent are decrypted here. Page and Mushaf are left null,
            // and Aya carries only AyaId and an AyaTxt holding AyaTxtId.
            return dbManager.Database.Query<WordDTO>(sql, mushafId, pageNum).Select(z=> new Word
            {
                WordId = z.WordId,
                ContentTxt = z.ContentTxt.StringDecrypt(),
                AdditionalContent = z.AdditionalContent.StringDecrypt(),
                WordType = z.WordType,
                OrderNum = z.OrderNum,
                Page = null,
                Aya = new Aya { AyaId = z.AyaId, AyaTxt = new AyaTxt { AyaTxtId = z.AyaTxtId } },
                Mushaf = null
            }).ToList();
        }

        public string GetQuranPageWordsContentByPageNum(int pageNum, int mushafId)
        {

            // The words are wrapped in a QuranPage only so that its getQuranPageWordsArrayContent
            // can turn them into a single string.
            var words = GetQuranPageWordsEntitiesByPageNum(pageNum, mushafId);
            // Get Quran page words contents as string array
            return new QuranPage
            {
                Words = words
            }.getQuranPageWordsArrayContent(mushafId);
        }

        public string GetQuranPageArrayContentByPageNum(int pageNum, int mushafId)
        {
            var sql = @"
                SELECT *
                FROM PageTextContents as p
                WHERE p.MushafId = ? and p.PageNum = ?";
            var model = dbManager.Database.Query<PageTextContentDTO>(sql, mushafId, pageNum).Select(z => new PageTextContentDTO
            {
                PageId = z.PageId,
                PageNum = z.PageNum,
                MushafId = z.MushafId,
                Content = z.Content,

            }).ToList();
            // model[0] throws ArgumentOutOfRangeException when no row matches the mushaf and page.
            // When several rows match, only the first one's Content is returned.
            return model[0].Content;
             
        }
         
        /// <summary>
        /// Returns the number of rows inserted, or 0 when any of this mushaf's pages already has
        /// stored content and force is false. With force set, the existing content for those pages
        /// is deleted and built again.
        /// </summary>
        public int saveAllQuranPagesWordsContent(int mushafId, bool force = false)
        {
            // Get quranPageIDs
            var pagesIdsList = dbManager.Database.Table<WordDTOdb>().Where(z => z.MushafId == mushafId).Select(z => z.PageQuranPageID).Distinct().ToList();

            // A single existing content row for any page of this mushaf is enough to trigger this
            // branch. For example, one page already saved with force false returns 0 and writes
            // nothing.
            if (dbManager.Database.Table<QuranPageContentDTOdb>().Where(z => pagesIdsList.Contains(z.QuranPageID)).Count()!=0)
            {
                if (!force)
                {
                    return 0;
                }

                // Delete
                foreach (var item in pagesIdsList)
                {
                    // Each delete passes an object that carries only QuranPageID.
                    dbManager.Database.Delete(new QuranPageContentDTOdb() { QuranPageID = item });
                }
            } 

            // Only QuranPages rows that have at least one word in this mushaf are processed.
            var items = dbManager.Database.Table<QuranPageDTOdb>().Where(z=>pagesIdsList.Contains(z.QuranPageID)).ToList();
            List<QuranPageContentDTOdb> quranPageContents = new ();
            // Get page words content of each quran Page ID
            foreach (var item in items)
            {
                // Get All Quran Page words by QuranPageID
                var wordEntities = GetQuranPageWordsEntitiesByPageNum(item.PageNum, mushafId);

                // Get Quran page words contents as string array
                var quranPage = new Quran.Domain.Entities.QuranPage
                {
                    QuranPageID = item.QuranPageID,
                    PageNum = item.PageNum,
                    Words = wordEntities
                };

                var wordsArrayContent = quranPage.getQuranPageWordsBlazorContent(mushafId);
                quranPageContents.Add(new QuranPageContentDTOdb
                {
                    QuranPageID = quranPage.QuranPageID,
                    ContentTxt = wordsArrayContent
                });
            }
            // InsertAll runs in one transaction, so if an insert fails, none of the pages' content
            // is kept.
            return dbManager.Database.InsertAll(quranPageContents, true);
        }

        public List<WordDTO> List()
        {
            // Loads every row of the table mapped to WordDTO, across all mushafs.
            return dbManager.Database.Table<WordDTO>().ToList();
        }
        public int Count()
        {
            // Counts all rows of the same table, with no mushaf filter.
            return dbManager.Database.Table<WordDTO>().Count();
        }
    }
}
