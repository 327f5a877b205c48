/*
 * Lists the suras that have words in a given mushaf, one row per sura with its title, descriptive
 * text, aya count, number, page, type and a word id. The aya count comes from a subquery that
 * groups Ayas by SuraId. The rows are copied into new SuraDTO objects exposed as ISuraDTO.
 */
using Quran.Application.Shared.Common.Interfaces;

namespace QuranMauiApp.Data.Repositories;
	public class QuranSuratRepository
    {
		private DbManager dbManager;
        public QuranSuratRepository(DbManager dbManager)
        {
			this.dbManager = dbManager;
		}
        /// <summary>
        /// Runs synchronously despite its name. Grouping by SuraId gives one row per sura. WordId
        /// and PageNum are not aggregated, so they come from whichever joined row SQLite keeps for
        /// that group.
        /// </summary>
        public List<ISuraDTO> GetListSuraDTOAsync(int mushafId)
		{
			return dbManager.Database.Query<Quran.Application.Shared.Common.ModelsDTO.SuraDTO>(
				" \n                    SELECT DISTINCT Suras.SuraId,\n                        Suras.SuraTitle as SuraInfoTxt,\n                        ga.AyatCount,\n                        SuraBases.SuraNum,\n                        QuranPages.PageNum,\n                        SuraBases.Title as SuraTitle,\n                        SuraBases.SuraType,\n                        words.WordId \n                    FROM Suras\n                        JOIN Ayas ON Suras.SuraId = Ayas.SuraId\n                        JOIN SuraBases ON Suras.SuraBaseSuraNum = SuraBases.SuraNum\n                        JOIN QuranPages ON Suras.QuranPageID = QuranPages.QuranPageID\n                        JOIN words ON Ayas.AyaId = words.AyaId\n                        JOIN (\n                            select SuraId,\n                                COUNT(SuraId) as AyatCount\n                            from Ayas a\n                            GROUP BY a.SuraId\n                        ) as ga ON ga.SuraId = Suras.SuraId\n                    WHERE words.MushafId =?\n                    GROUP BY Suras.SuraId;\n                ",
                mushafId).Select(z => {
                // Each row is copied field by field into a new SuraDTO; any property not listed
                // here keeps its default.
                return (ISuraDTO)new Quran.Application.Shared.Common.ModelsDTO.SuraDTO() { WordId=z.WordId, SuraId = z.SuraId, SuraTitle = z.SuraTitle, SuraInfoTxt = z.SuraInfoTxt, SuraNum = z.SuraNum, SuraType = z.SuraType, PageNum = z.PageNum, AyatCount = z.AyatCount};
            }).ToList();
		}

}
