/*
 * Reads word-level data for a mushaf: previews for bookmarked words, the part, hizb and sura of a
 * single word, and aya searches by word content or by full aya text. Word text, aya numbers and
 * part numbers are stored encrypted. Search input is therefore encrypted before it reaches SQL,
 * and results are decrypted afterwards. GetMarksDataByMarks calls GetAdditionnalWordDataDTOAsync
 * once per result row, which adds two queries per bookmark. Every query runs synchronously on the
 * DbManager connection.
 */
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Domain.Commun.Extensions;
using Quran.Domain.Utilities;
using QuranMauiApp.Models;

namespace QuranMauiApp.Data.Repositories;
	public class QuranWordRepository
    {
		private DbManager dbManager;
        public QuranWordRepository(DbManager dbManager)
        {
			this.dbManager = dbManager;
		}

		/// <summary>
		/// Builds a preview for each bookmarked word and then copies Title, MarkId and DateUpdate
		/// from the matching bookmark. The query joins SuraBases on the encrypted sura number, so the
		/// sura title is read through the word's sura instead.
		/// </summary>
		public List<IMarkDTO> GetMarksDataByMarks(List<Quran.Application.Shared.Common.Models.Mark> marksList,int wordsCount, int mushafId) {
			// Word ids are joined into a comma-separated list for the IN clause; an empty marks
			// list gives IN (), which matches no row.
			var wordsIds = string.Join<int>(',', marksList.Select(z => z.WordID).ToList());
            // The preview subquery uses >= so it starts at the bookmarked word itself, whereas the
            // part list starts after its marker. MarkId, Title and DateUpdate come back as
            // placeholders and are filled from marksList below.
            var wordsMarks = dbManager.Database.Query<MarkDTO>(
				$"SELECT '0' as MarkId, '' as Title,\n            (SELECT GROUP_CONCAT(newContentTxt,' ') FROM ( SELECT d.ContentTxt as newContentTxt from Words as d WHERE d.WordId >= b.WordId and d.WordType=0 and d.MushafId={mushafId} LIMIT {wordsCount})) as WordsPreview,\n            sb.Title as SuraTitle,a.AyaNum,q.PageNum , '' as DateUpdate, b.WordId \n            FROM Words b JOIN QuranPages q ON b.PageQuranPageID=q.QuranPageID JOIN Ayas a \n            ON a.AyaId=b.AyaId JOIN SuraBases sb ON sb.SuraNum=a.SuraNum where b.WordId in ({wordsIds})  and b.MushafId={mushafId};")
				.Select(z =>
				{
					return new MarkDTO { MarkId = z.MarkId, Title = z.Title, WordsPreview = z.WordsPreview.StringDecrypt(), SuraTitle = GetAdditionnalWordDataDTOAsync(mushafId, z.WordID).SuratTitle, AyaNum = z.AyaNum.IntDecrypt(), PageNum = z.PageNum, DateUpdate = z.DateUpdate, WordID = z.WordID };
				})
				.Cast<IMarkDTO>().ToList();
			foreach (MarkDTO markDTO in wordsMarks)
			{
				// Rows are matched by WordID. If several marks share a word, the first of them
				// supplies the values for every row with that id. Every row's word id comes from
				// marksList through the IN clause.
				var mark = marksList.Where(z => z.WordID == markDTO.WordID).FirstOrDefault();
				markDTO.Title = mark.Title;
				markDTO.MarkId = mark.MarkId;
				markDTO.DateUpdate = mark.DateUpdate;
			}

			return wordsMarks;

		}

		/// <summary>
		/// Takes the nearest part marker (WordType 3) at or before wordId to derive the part and
		/// hizb numbers. A second query finds the sura of the word itself for its title and number.
		/// First() throws if the word has no joined sura row in this mushaf.
		/// </summary>
		public IAdditionnalWordDataDTO GetAdditionnalWordDataDTOAsync(int mushafId, int wordId)
		{
            WordDTOdb partMarker =
                dbManager.Database.Query<WordDTOdb>(
                        $"SELECT * FROM Words z where ( z.MushafId = {mushafId} AND z.WordId <= {wordId} AND z.WordType = 3) ORDER BY z.WordId DESC LIMIT 1;")
                    .FirstOrDefault();
			string sql = $"SELECT  SuraBases.SuraNum,SuraBases.SuraType,SuraBases.Title FROM Suras JOIN Ayas ON Suras.SuraId= Ayas.SuraId join SuraBases ON Suras.SuraBaseSuraNum=SuraBases.SuraNum join QuranPages ON Suras.QuranPageID=QuranPages.QuranPageID join words ON Ayas.AyaId=words.AyaId where (words.MushafId={mushafId} AND words.WordId= {wordId} )  LIMIT 1;";
			SuraBaseDTOdb suraDTO =  dbManager.Database.Query<SuraBaseDTOdb>(sql).First();

            IAdditionnalWordDataDTO addInfoDTO = new AdditionnalWordDataDTO();
            addInfoDTO.WordId = wordId;
            addInfoDTO.SuratTitle = suraDTO.Title;
            // As in the part list, AdditionalContent holds the encrypted global part number.
            if (partMarker != null)
            {
                addInfoDTO.PartShortNum = int.Parse(partMarker.AdditionalContent.StringDecrypt()).GetTomonNumFromGlobalPartsNumber();
                addInfoDTO.HizbNum = int.Parse(partMarker.AdditionalContent.StringDecrypt()).GetHizbNumFromGlobalPartsNumber();
            }else if (suraDTO.SuraNum == 1 || suraDTO.SuraNum == 2)
            {
                // Words before the first marker have no partMarker. For suras 1 and 2 they get the
                // same values as the first entry of the part list: short number 0, hizb 1. In
                // other suras without a marker, PartShortNum and HizbNum keep their defaults.
                addInfoDTO.PartShortNum = 0;
                addInfoDTO.HizbNum = 1;
            }

            return addInfoDTO;
		}

        /// <summary>
        /// Finds ayas containing the given word content and returns each aya's full word text,
        /// number, page and sura title.
        /// </summary>
        public List<IAyaDTO> GetAyatsByWordsContent(int mushafId, string wordsContent)
        {
            // Spaces become "','" before encryption, so the later Split gives one encrypted value
            // per word. For input "a b" the string becomes "a','b", which yields two arguments and
            // "IN (?,?)". Input without a comma after encryption is matched as one LIKE %value%.
            var encryptedWords = wordsContent.Trim().Replace(" ", "','").StringEncrypt();

            var isWordsList = encryptedWords.Contains(',');
            object[] sqlArgs = isWordsList
                ? encryptedWords.Split("','").Cast<object>().ToArray()
                : new object[] { "%" + encryptedWords + "%" };
			var sqlMatchClause = isWordsList ? "IN (" + string.Join(",", sqlArgs.Select(_ => "?")) + ")" : "like ?";
            
            // The only bound ? outside the match clause is w.MushafId, so mushafId is prepended to
            // the match arguments. The inner MushafId is interpolated instead. The outer selection
            // keeps word types 0 and 1.
            string sql  = $"SELECT  s.ayaid,ayas.AyaNum ,  GROUP_CONCAT(s.contenttxt,' ') AS AyaContent ,surabases.title AS suratitle  , q.pagenum, s.WordId from (SELECT  * FROM words AS w WHERE (w.wordtype=0 or w.wordtype=1 ) AND w.MushafId=? AND w.AyaId IN (SELECT  AyaId FROM Words WHERE  MushafId={mushafId} AND ContentTxt {sqlMatchClause} AND WordType=0)) AS s JOIN quranpages AS q on s.PageQuranPageID=q.QuranPageID JOIN ayas on ayas.ayaid=s.ayaid JOIN Suras on Suras.SuraId=ayas.SuraId Join SuraBases on Suras.SuraBaseSuraNum=SuraBases.SuraNum  GROUP BY s.AyaId;";

			return dbManager.Database.Query<AyaDTO>(sql, sqlArgs.Prepend(mushafId).ToArray()).Select(z => {
				return new AyaDTO { AyaId = z.AyaId, AyaContent = z.AyaContent.StringDecrypt(), AyaNum = z.AyaNum.IntDecrypt(), PageNum = z.PageNum,WordId = z.WordId,SuraTitle=z.SuraTitle };
            }).Cast<IAyaDTO>().ToList();
        }

        /// <summary>
        /// Narrows candidates with a single SQL LIKE on the encrypted aya text, then filters the
        /// decrypted text in memory with a regex built from the plain input. The words must appear
        /// in input order. With exactWord each word must stand between whitespace; otherwise a word
        /// may be part of a longer one and anything may come between words.
        /// </summary>
        public List<IAyaSearchResultDTO> GetAyatsByWordsText(int mushafId, string wordsContentInput, bool exactWord)
        {
            var wordsEncrypted = wordsContentInput.Trim().Replace("  ", " ").StringEncrypt();
            var simpleSpace = @"(\s+.*\s+|\s+)";
            var anyWordRegex = @".*\s+.*";
            var wordsListPattern = "";

            if (exactWord)
            {
                // Regex.Escape turns each space into "\ ", which is replaced here. For input "a b"
                // the pattern becomes simpleSpace(a)simpleSpace(b)simpleSpace. The text is padded
                // with spaces at match time, so words at either end still meet whitespace.
                wordsListPattern = simpleSpace + "(" + System.Text.RegularExpressions.Regex.Escape(wordsContentInput.Replace("  ", " ").Trim()).Replace(@"\ ",")" + simpleSpace + "(") + ")" + simpleSpace;
            } else
            {
                // For input "a b" the pattern becomes (a).*\s+.*(b).
                wordsListPattern = "(" + System.Text.RegularExpressions.Regex.Escape(wordsContentInput.Replace("  ", " ").Trim()).Replace(@"\ ", ")" + anyWordRegex + "(") + ")";
            }
            

            // Any 'ù' in the encrypted input becomes the LIKE wildcard %, and the whole value is
            // wrapped in %.
            var encryptedWordsForSqlLike = "%" + wordsEncrypted.Trim().Replace('ù', '%') + "%";

            var WORD = (int)Quran.Domain.Enums.WordTypeEnum.Word;

			var AYANUM = (int)Quran.Domain.Enums.WordTypeEnum.AyaNum;
			

			// Arguments bind in order: the LIKE pattern for AyaTxt, then mushafId for the words
			// subquery. Word contents are concatenated with 'ù', and WordId is the smallest word
			// id of the aya.
			var final_sql = $"\n                SELECT \n                    atr.ContentTxt as AyaTxt,\n                    a.AyaId,\n                    a.AyaNum,\n                    qp.PageNum,\n                    min(w.WordId) as WordId,\n                    GROUP_CONCAT(w.ContentTxt, 'ù') as AyaContent,\n                    sb.Title as SuraTitle\n                FROM Ayas as a\n                    JOIN (\n                        SELECT *\n                        FROM AyaTxt AS a\n                        WHERE a.ContentTxt like  ? \n                    ) as atr on a.AyaTxtId = atr.AyaTxtId\n                    JOIN (SELECT * FROM words WHERE (words.WordType={WORD} OR words.WordType={AYANUM}) AND words.MushafId = ?)  as w on a.AyaId = w.AyaId\n                    Join QuranPages as qp on qp.QuranPageID = w.PageQuranPageID\n                    JOIN Suras as s on s.SuraId = a.SuraId\n\t\t\t\t\tJOIN SuraBases as sb on sb.SuraNum = s.SuraBaseSuraNum\n                \n                GROUP by a.AyaId;\n                \n                ";

            // Rows are materialized before decryption, and the case-insensitive regex runs on the
            // decrypted AyaTxt.
            return dbManager.Database.Query<AyaSearchResultDTO>(final_sql, encryptedWordsForSqlLike, mushafId).ToList().Select(z => {
                return new AyaSearchResultDTO { AyaId = z.AyaId, AyaTxt = z.AyaTxt.StringDecrypt(), AyaContent = z.AyaContent.StringDecrypt(), AyaNum = z.AyaNum.IntDecrypt(), PageNum = z.PageNum, WordId = z.WordId ,SuraTitle = z.SuraTitle};
            }).Cast<IAyaSearchResultDTO>().Where(aya => System.Text.RegularExpressions.Regex.IsMatch(@" " + aya.AyaTxt + @" ", wordsListPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase)).ToList();
        }
    }
