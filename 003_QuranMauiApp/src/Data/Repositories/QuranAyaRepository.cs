/*
 * Looks up an aya by sura and aya number in a mushaf and fills in its aya id, a word id and its
 * page number on the object passed in.
 */
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Domain.Utilities;

namespace QuranMauiApp.Data.Repositories
{
    public class QuranAyaRepository
    {

        DbManager dbManager;

        public QuranAyaRepository(DbManager dbManager)
        {
            this.dbManager = dbManager;
        }

        public IAyaDTO GetAyaDTOAsync(int mushafId, IAyaDTO ayaDTO)
        {
            // Ayas stores AyaNum and SuraNum encrypted, so the inputs are encrypted with
            // IntEncrypt to compare like with like in SQL.
            int ayaNum = ayaDTO.AyaNum.IntEncrypt();
            int suraNum = ayaDTO.SuraNum.IntEncrypt();
            var wordType = (int)Quran.Domain.Enums.WordTypeEnum.Word;

            var sql = "SELECT Words.WordId, Ayas.AyaNum, Ayas.AyaId, Ayas.SuraNum, QuranPages.PageNum FROM Words " +
                " JOIN Ayas ON Words.AyaId= Ayas.AyaId " +
                "JOIN QuranPages ON Words.PageQuranPageID= QuranPages.QuranPageID " +
                "WHERE Words.MushafId=? AND Ayas.AyaNum=? AND Ayas.SuraNum=? AND Words.WordType=?  LIMIT 1;";

            // First throws InvalidOperationException when no word of type Word matches. LIMIT 1
            // has no ORDER BY, so the database chooses which matching word supplies WordId.
            var ayaDTOModel= dbManager.Database.Query<AyaDTO>(sql, mushafId, ayaNum, suraNum, wordType).First();
            ayaDTO.AyaId = ayaDTOModel.AyaId;
            ayaDTO.WordId = ayaDTOModel.WordId;
            ayaDTO.PageNum = ayaDTOModel.PageNum;
            return ayaDTO;

        }
    }
}
