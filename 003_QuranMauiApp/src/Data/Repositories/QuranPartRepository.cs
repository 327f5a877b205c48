/*
 * Builds the list of Quran part entries for one mushaf from the SQLite database held by DbManager.
 * It reads part-marker rows (WordType 3) together with a preview of the words that follow each
 * marker. The first entry does not come from a marker row: it is built from the opening words of
 * the mushaf. Each queried marker then has its encrypted values decrypted and turned into a tomon
 * number and a hizb number through the global part number extensions.
 */
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Commun.Extensions;
using Quran.Domain.Utilities;
using QuranMauiApp.Models;

namespace QuranMauiApp.Data.Repositories;

public class QuranPartRepository
{
	private DbManager dbManager;

	public QuranPartRepository(DbManager dbManager)
	{
		this.dbManager = dbManager;
	}
	/// <summary>
	/// Runs synchronously despite its name. The positional parameters bind in order: mushafId, then
	/// wordsCount as the LIMIT of the preview subquery, then mushafId again for the outer filter.
	/// </summary>
	public List<IPartDTO> GetListPartsDTOAsync(int mushafId, int wordsCount)
	{
        List<Quran.Application.Shared.Common.ModelsDTO.PartDTO> partDefinitions =
            dbManager.Database.Query<Quran.Application.Shared.Common.ModelsDTO.PartDTO>(
                    $"SELECT WordId, ContentTxt, AdditionalContent,  q.PageNum ,(SELECT GROUP_CONCAT(newContentTxt,' ') FROM (SELECT d.ContentTxt as newContentTxt from Words as d WHERE d.WordId > b.WordId and d.WordType=0 and d.MushafId=? LIMIT ? )) as WordsPreview,'' as PartTitle ,'' as PartShortNum, '' as HizbNum FROM Words b JOIN QuranPages q on b.PageQuranPageID=q.QuranPageID where b.WordType=3 and b.MushafId=?;",
                    mushafId,wordsCount,mushafId)
                .ToList();
        var parts = new List<IPartDTO>();
        // Words with OrderNum 1 are skipped. If wordsCount is 0 or no word matches, wordsRaw is
        // empty and wordsRaw[0] below throws.
        var wordsRaw = dbManager.Database.Table<WordDTOdb>().Where(z=> z.OrderNum >1 && z.MushafId == mushafId && z.WordType == Quran.Domain.Enums.WordTypeEnum.Word).Take(wordsCount).ToList();
        var words = string.Join(" ",wordsRaw.Select(z => z.ContentTxt).ToArray());


        // The leading entry stands for the start of the mushaf: page 1, hizb 1, short number 0,
        // with its preview made from the words read above.
        parts.Add(new Quran.Application.Shared.Common.ModelsDTO.PartDTO {
            WordId = wordsRaw[0].WordId,
            ContentTxt = "",
            AdditionalContent = "0",
            PageNum = 1,
            WordsPreview = CryptExtenstions.StringDecrypt(words),
            PartTitle = "",
            PartShortNum = 0,
            HizbNum = 1 });
        foreach (IPartDTO partDefinition in partDefinitions)
        {
            // AdditionalContent is still encrypted at this point and is decrypted separately for
            // each derived number. It is replaced by its decrypted text only afterwards, so moving
            // that assignment earlier would decrypt plain text.
            partDefinition.PartShortNum = int.Parse(CryptExtenstions.StringDecrypt(partDefinition.AdditionalContent)).GetTomonNumFromGlobalPartsNumber();
            partDefinition.HizbNum = int.Parse(CryptExtenstions.StringDecrypt(partDefinition.AdditionalContent)).GetHizbNumFromGlobalPartsNumber();
            partDefinition.WordsPreview = CryptExtenstions.StringDecrypt(partDefinition.WordsPreview);
            partDefinition.AdditionalContent = CryptExtenstions.StringDecrypt(partDefinition.AdditionalContent);
            parts.Add(partDefinition);
        }

        return parts;
    }
    
}
