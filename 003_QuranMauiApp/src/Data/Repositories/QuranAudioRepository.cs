/*
 * Reads recitor lists and aya audio timing rows with raw SQL over the shared DbManager connection.
 * One query finds the audio file that holds a given part marker and returns its per-aya rows with
 * page numbers. Another lists a recitor's files, each with its first aya. Part numbers are
 * encrypted before matching, because the stored marker values are encrypted.
 */
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Domain.Utilities;

namespace QuranMauiApp.Data.Repositories
{
    public class QuranAudioRepository
    {

        DbManager dbManager;

        public QuranAudioRepository(DbManager dbManager)
        {

            this.dbManager = dbManager;
        }

        public IAudioFileDataDTO GetAudioFileDataByPartNumAndRecitor(int mushafId, int recitorId, int partNum)
        {
            // A part start is stored as a Words row of type Part, and its AdditionalContent holds
            // the part number as encrypted text.
            var wordType = (int)Quran.Domain.Enums.WordTypeEnum.Part;
            // The number is turned into text and then encrypted, because AdditionalContent is
            // compared as encrypted text and must match the stored form exactly.
            var encryptedPartNum = partNum.ToString().StringEncrypt(); 
            // The inner subqueries go from the part marker word to its aya, then to that aya's
            // AyaTxtId, then to this recitor's file title. The outer query returns every row of
            // that file, joined through words to pages to get a page number. GROUP BY AyaTxtId
            // reduces the many word rows for each aya to one. For example, a file covering three
            // ayas gives three rows.
            var sql = @"
            SELECT t.AyaAudioId,
                t.AyaTxtId,
                t.RecitorId,
                t.TimeStart,
                t.TimeEnd,
                t.FileTitle,
                p.PageNum
            FROM (
                    SELECT *
                    FROM AyatAudio
                    WHERE FileTitle =(
                            SELECT FileTitle
                            FROM AyatAudio
                            where AyaTxtId =(
                                    SELECT AyaTxtId
                                    FROM Ayas
                                    WHERE AyaId =(
                                            SELECT AyaId
                                            FROM Words
                                            where WordType = ?
                                                and AdditionalContent = ?
                                                and MushafId = ?
                                            LIMIT 1
                                        )
                                )
                                and RecitorId = ?
                        )
                        and RecitorId = ?
                ) as t
                join Ayas as a on t.AyaTxtId = a.AyaTxtId
                join Words as w on a.AyaId = w.AyaId
                join QuranPages as p on p.QuranPageID = w.PageQuranPageID
            WHERE w.MushafId = ?
            GROUP BY t.AyaTxtId;
            ";
            // mushafId is bound twice: once for the marker lookup and once for the page join;
            // recitorId too, since recitors may give their files the same titles.
            var model = dbManager.Database.Query<AyaAudioDTO>(sql, wordType, encryptedPartNum, mushafId, recitorId, recitorId, mushafId).ToList();
            // TimeStart and TimeEnd are still in stored form here; QuranDALService decrypts them.
            return new AudioFileDataDTO() 
            { 
                PartNum= partNum,
                RecitorId= recitorId,
                AyaAudioDTOList = model,
            };
        }

        public List<IRecitorDTO> GetRecitorsList()
        {
            var sql = "SELECT t.RecitorId, t.Name, t.Description, t.Folder FROM Recitors as t ;";
            // Each RecitorDTO is cast to IRecitorDTO so the list matches the interface's return
            // type.
            return dbManager.Database.Query<RecitorDTO>(sql).Select(z => (IRecitorDTO)z).ToList();
        }

        public async Task<IRecitorDataDTO> GetRecitorData(int recitorId, string audioBaseUrl) 
        {
            // Only an empty string falls back to the configured base URL. A null is kept, and
            // string concatenation then treats it as empty.
            if (audioBaseUrl == "")
            {
                 audioBaseUrl = this.dbManager.AudioBaseUrl;
               
            }
            // Grouping by FileTitle gives one row per file, tagged with the smallest AyaTxtId in
            // it. For example, a file whose rows have ids 8, 9 and 10 gives one row with 8.
            string sql = @"
                SELECT a.FileTitle as FileName,
                    r.Name as RecitorName,
                    min(a.AyaTxtId) as AyaTxtId
                FROM AyatAudio as a
                    JOIN Recitors as r On a.RecitorId = r.RecitorId
                WHERE a.RecitorId=?
                GROUP BY a.FileTitle;
            ";
            var model = dbManager.Database.Query<AudioFileDTO>(sql, recitorId).ToList();
            // A recitor with no audio rows gives an empty list and no name.
            var recitorName = model.FirstOrDefault()?.RecitorName;
            // Src joins the base URL, the recitor's Name and a slash: base "X/" and name "Y" give
            // "X/Y/". The Folder column is not used here.
            return new RecitorDataDTO
            {
                RecitorId = recitorId,
                Src = audioBaseUrl + recitorName + "/",
                AudioFileDTOList = model.Select(z=> new AudioFileDTO
                {
                    FileName = z.FileName,
                    AyaTxtId= z.AyaTxtId,
                }).ToList(),
            };
        } 
    }
}
