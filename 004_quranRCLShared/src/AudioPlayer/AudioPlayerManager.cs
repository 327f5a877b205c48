/*
 * Caches reciters, per-reciter file data and per-part verse timings fetched from quranDALService,
 * and answers lookups of a verse's audio timing. getAyaAudioDTO picks a file index from the
 * reciter's data, searches the cached parts, and fetches part (fileIndex * 4) + 1 when the verse
 * is not yet cached. GetRecitorData must run for a reciter before getAyaAudioDTO or
 * GetNextAyaData, because getFileIndexForAyaById reads RecitorsDataList by indexer, which throws
 * KeyNotFoundException for a missing reciter. Once loaded, entries stay cached for the life of the
 * instance.
 */
using Blazored.LocalStorage;
using Microsoft.Extensions.Logging;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quranRCL.Shared.AudioPlayer
{
    public class AudioPlayerManager : quranRCL.Shared.Commun.Interfaces.IAudioPlayerManager
    {
        private ILocalStorageService localStorage;
        private List<IAudioFileDataDTO> AudioFileDataList;
        private List<IRecitorDTO> RecitorsList;
        /// <summary>
        /// Filled by GetRecitorData, keyed by reciter id; nothing in this class removes entries.
        /// </summary>
        private Dictionary<int, IRecitorDataDTO> RecitorsDataList = new Dictionary<int, IRecitorDataDTO>();
        /// <summary>
        /// Keyed by reciter id and part number joined by '_', so reciter 5, part 9 is stored as
        /// "5_9".
        /// </summary>
        private Dictionary<string, IAudioFileDataDTO> PartsAudioDataList = new Dictionary<string, IAudioFileDataDTO>();
        private IQuranDALService quranDALService;
        private readonly ILogger<AudioPlayerManager> logger;

        public AudioPlayerManager(ILocalStorageService localStorage, IQuranDALService quranDALService, ILogger<AudioPlayerManager> logger)
        {
            this.logger = logger;
            this.quranDALService = quranDALService;
            this.localStorage = localStorage;
        }

        /// <summary>
        /// Fetches once; later calls return the same cached list without asking quranDALService
        /// again.
        /// </summary>
        public async Task<List<IRecitorDTO>> GetRecitorsList()
        {
            if (RecitorsList == null)
            {
                RecitorsList = await quranDALService.GetRecitorsList();
            }
            logger.LogInformation($"GetRecitorsList recitors count {RecitorsList.Count}.");
            return RecitorsList;
        }

        public async Task<IRecitorDataDTO> GetRecitorData(int idRecitor)
        {
            // Cache check: each reciter's data is fetched at most once per sequential use, and
            // later calls read the dictionary.
            if (! RecitorsDataList.ContainsKey(idRecitor))
            {
                logger.LogInformation($"GetRecitorData for idrecitor: {idRecitor} started.");
                IRecitorDataDTO recitorData = await quranDALService.GetRecitorData(idRecitor, "");
                RecitorsDataList.Add(idRecitor,recitorData);
                logger.LogInformation($"GetRecitorData for idrecitor: {idRecitor} finished.");
            }
            return RecitorsDataList[idRecitor];
        }

        public async Task<IAyaAudioDTO> GetAyaAudioDataByAyaID(int mushafId, int recitorId, int ayaId)
        {
            return await getAyaAudioDTO(mushafId, recitorId, ayaId);
        }

        /// <summary>
        /// Serves the caller's index straight from already-cached parts and never fetches.
        /// </summary>
        public async Task<IAyaAudioDTO> GetAyaAudioDataByIndex(int mushafId, int recitorId, int index)
        {
            // Takes the timing at the index in the first cached part for the reciter; mushafId is
            // not used, and with no cached part or no timing at the index this gives null.
            return PartsAudioDataList.Where(x => x.Value.RecitorId == recitorId).Select(x => x.Value.AyaAudioDTOList.ElementAtOrDefault(index)).FirstOrDefault();
        }

        public async Task<IAyaAudioDTO> GetAudioFileDataByPartNumAndRecitor(int mushafId, int recitorId,int ayaId, int partNum)
        {
            logger.LogInformation($"GetAudioFileDataByPartNumAndRecitor for idrecitor: {recitorId} ayaId {ayaId} partNum {partNum} started PartsAudioDataList count {PartsAudioDataList.Count}.");
            // A part is fetched only when its "recitorId_partNum" key is absent; a cached part is
            // reused even for a different mushafId.
            if (!PartsAudioDataList.ContainsKey(recitorId.ToString() + '_' + partNum))
            {
                logger.LogInformation($"GetRecitorData for recitorId: {recitorId} and partnum:{partNum} started.");
                IAudioFileDataDTO audioData = await quranDALService.GetAudioFileDataByPartNumAndRecitor(mushafId, recitorId, partNum);
                PartsAudioDataList.Add(recitorId.ToString()+'_'+partNum, audioData);
                logger.LogInformation($"GetAudioFileDataByPartNumAndRecitor for idrecitor: {recitorId} ayaId {ayaId} partNum {partNum} finished PartsAudioDataList count {PartsAudioDataList.Count}.");
            }
            
            // Returns the first timing in that part whose AyaTxtId equals ayaId, or null if the
            // part does not contain the verse.
            return PartsAudioDataList[recitorId.ToString() + '_' + partNum].AyaAudioDTOList.Where(z => z.AyaTxtId == ayaId).FirstOrDefault();
        }

        /// <summary>
        /// Returns start time, end time and verse id of the verse after ayaId; when that lookup
        /// gives null it starts over at verse 1.
        /// </summary>
        public async Task<(int, int, int)> GetNextAyaData(int mushafId, int recitorId, int ayaId)
        {
            ++ayaId;
            var audioFile = await getAyaAudioDTO(mushafId, recitorId, ayaId);
            if (audioFile == null)
            {
                audioFile = await getAyaAudioDTO(mushafId, recitorId, 1);
            }
            return ( (int)audioFile.TimeStart,(int)audioFile.TimeEnd, audioFile.AyaTxtId);
        }

        public async Task<IAyaAudioDTO> getAyaAudioDTO(int mushafId, int recitorId, int ayaId)
        {
            // A negative index means the verse precedes every file of the reciter, so there is
            // nothing to fetch.
            int fileIndex = getFileIndexForAyaById(recitorId, ayaId);
            if (fileIndex < 0) return null;
            // cachedPart is a KeyValuePair; when no part matches, FirstOrDefault gives the default
            // pair whose Key is null, which the checks below treat as not found.
            var cachedPart = PartsAudioDataList.Where(x =>  x.Value.RecitorId == recitorId && x.Value.AyaAudioDTOList.Where(z => z.AyaTxtId == ayaId ).FirstOrDefault() != null).FirstOrDefault();
            if ( cachedPart.Key == null)
            {
                // Maps a file index to a part number: index 0 gives part 1, index 2 gives part 9.
                await GetAudioFileDataByPartNumAndRecitor(mushafId, recitorId, ayaId, ( fileIndex * 4) + 1 );
                // Searches again among this reciter's cached parts, now with the part just fetched.
                cachedPart = PartsAudioDataList.Where(x => x.Value.RecitorId == recitorId && x.Value.AyaAudioDTOList.Where(z => z.AyaTxtId == ayaId).FirstOrDefault() != null).FirstOrDefault();
            }
            // The fetched part may still lack the verse, in which case null is returned.
            if (cachedPart.Key == null) return null;
            return cachedPart.Value.AyaAudioDTOList.Where(z => z.AyaTxtId == ayaId).FirstOrDefault();
        }

        private int getFileIndexForAyaById(int recitorId, int ayaId)
        {
            // Picks the last audio file whose first verse is at or before ayaId; needs
            // GetRecitorData for this reciter beforehand; -1 when no file qualifies.
            var fileIndex = RecitorsDataList[recitorId].AudioFileDTOList
                .Select((z, index) => new { aya = z, index }).
                Where(z => z.aya.AyaTxtId <= ayaId).Select(r => r.index).DefaultIfEmpty(-1).Max();
            // Example: with files starting at verses 1, 8 and 20, ayaId 10 qualifies indexes 0 and
            // 1, so 1 is logged and returned.
            logger.LogInformation($"getFileIndexForAyaById ayaId={ayaId} selectedindex={fileIndex}");
            return fileIndex;
        }
    }
}
