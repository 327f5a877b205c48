/*
 * Implements IQuranDALService by passing each query to one of several repositories, all built over
 * the same DbManager. Most methods call the repository synchronously and wrap the result in an
 * already completed Task, so awaiting them does no background work. The audio method also builds
 * new AyaAudioDTO objects and decrypts each TimeStart and TimeEnd with
 * CryptExtenstions.LongDecrypt before returning them.
 */
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.Models;
using Quran.Application.Shared.Common.ModelsDTO;
using QuranMauiApp.Data.Repositories;

namespace QuranMauiApp.Data
{
    public class QuranDALService : IQuranDALService
    {

        QuranPageRepository QuranPageRepository;
        QuranSuratRepository QuranSuratRepository;
       
        QuranPartRepository QuranPartRepository;
        QuranWordRepository QuranWordRepository;
        QuranAyaRepository QuranAyaRepository;

        QuranAudioRepository QuranAudioRepository;

        MushafRepository MushafRepository;
        private readonly DbManager dbManager;

        /// <summary>
        /// All repositories share this DbManager. Constructing QuranPageRepository runs a page
        /// query at once, so the database must already be open, which DbManager's constructor takes
        /// care of.
        /// </summary>
        public QuranDALService(DbManager dbManager)
        {
            this.dbManager = dbManager;
            this.QuranPageRepository = new QuranPageRepository(dbManager);
            MushafRepository = new MushafRepository(dbManager);
            this.QuranSuratRepository = new QuranSuratRepository(dbManager);
            this.QuranPartRepository = new QuranPartRepository(dbManager);
            this.QuranWordRepository = new QuranWordRepository(dbManager);
            this.QuranAyaRepository = new QuranAyaRepository(dbManager);
            this.QuranAudioRepository = new QuranAudioRepository(dbManager);
        }
       
        /// <summary>
        /// This reads the stored page text from the PageTextContents table through
        /// GetQuranPageArrayContentByPageNum, the same call the next method makes. It does not
        /// build the text from individual words.
        /// </summary>
        public async Task<string> GetQuranPageWordsContentByPageNum(int pageNum, int mushafId)
        {
            // Task.FromResult wraps a value that has already been computed; the query runs on the
            // calling thread before the await.
            return await Task.FromResult(this.QuranPageRepository.GetQuranPageArrayContentByPageNum(pageNum, mushafId));
        }

        public async Task<string> GetQuranPageArrayContentByPageNum(int pageNum, int mushafId)
        {
            return await Task.FromResult(this.QuranPageRepository.GetQuranPageArrayContentByPageNum(pageNum, mushafId));
        }

        public async Task<IMushafDTO> GetMushafDTOAsync(int mushafId)
        {
            return await MushafRepository.GetMushafDTOAsync( mushafId);
        }

        /// <summary>
        /// The method is marked async but contains no await, so the repository's list is returned
        /// synchronously inside a completed task.
        /// </summary>
        public async Task<List<ISuraDTO>> GetListSuraDTOAsync(int mushafId)
        {
            return this.QuranSuratRepository.GetListSuraDTOAsync(mushafId);
        }

        public async Task<List<IPartDTO>> GetListPartsDTOAsync(int mushafId, int wordsCount)
        {
            return QuranPartRepository.GetListPartsDTOAsync(mushafId, wordsCount);
        }
         

        public Task<List<IWordDTO>> GetQuranPageWordsByPageNum(int pageNum, int mushafId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The mark lookup runs synchronously in QuranWordRepository, and its result is wrapped
        /// like the other methods here.
        /// </summary>
        public async Task<List<IMarkDTO>> GetMarksDataByMarks(List<Mark> marksList, int wordsCount, int mushafId)
        {
            return QuranWordRepository.GetMarksDataByMarks(marksList, wordsCount, mushafId);
        }

        public async Task<IAdditionnalWordDataDTO> GetAdditionnalWordDataDTOAsync(int mushafId, int wordId)
        {
            return QuranWordRepository.GetAdditionnalWordDataDTOAsync(mushafId, wordId);
        }

        /// <summary>
        /// The repository fills AyaId, WordId and PageNum on the ayaDTO passed in and returns that
        /// same object, so the caller's instance is changed.
        /// </summary>
        public async Task<IAyaDTO> GetAyaDTOAsync(int mushafId, IAyaDTO ayaDTO)
        {
            return QuranAyaRepository.GetAyaDTOAsync(mushafId, ayaDTO);
        }

        public  async Task<List<IAyaDTO>> GetAyatsByWordsContent(int mushafId, string wordsContent)
        {
            return QuranWordRepository.GetAyatsByWordsContent(mushafId, wordsContent);
        }

        public async Task<List<IAyaSearchResultDTO>> GetAyatsByWordsText(int mushafId, string wordsContent, bool exactWord)
        {
            return QuranWordRepository.GetAyatsByWordsText(mushafId, wordsContent, exactWord);
        }

        public async Task<IRecitorDataDTO> GetRecitorData(int recitorId, string audioBaseUrl)
        {
            return await QuranAudioRepository.GetRecitorData(recitorId, audioBaseUrl);
        }

        public async Task<List<IRecitorDTO>> GetRecitorsList()
        {
            return QuranAudioRepository.GetRecitorsList();
        }

        /// <summary>
        /// The repository returns audio timings in their stored, encrypted form. This method copies
        /// each row into a new AyaAudioDTO and decrypts only TimeStart and TimeEnd; the other
        /// fields pass through unchanged.
        /// </summary>
        public async Task<IAudioFileDataDTO> GetAudioFileDataByPartNumAndRecitor(int mushafId, int recitorId, int partNum)
        {
           var audioFileDataDTO= QuranAudioRepository.GetAudioFileDataByPartNumAndRecitor(mushafId,recitorId,partNum);
            // When the repository finds no rows, the result has an empty list but still carries
            // the requested RecitorId and PartNum.
            return new AudioFileDataDTO
            {
                AyaAudioDTOList = audioFileDataDTO.AyaAudioDTOList.Select(z=> new AyaAudioDTO
                {
                    AyaAudioId = z.AyaAudioId,
                    AyaTxtId = z.AyaTxtId,
                    RecitorId = z.RecitorId,
                    TimeStart = Quran.Domain.Utilities.CryptExtenstions.LongDecrypt(z.TimeStart),
                    TimeEnd = Quran.Domain.Utilities.CryptExtenstions.LongDecrypt(z.TimeEnd),
                    FileTitle = z.FileTitle,
                    PageNum = z.PageNum,
                }).ToList(),
                RecitorId = audioFileDataDTO.RecitorId,
                PartNum = audioFileDataDTO.PartNum,
            };
        }
    }
}
