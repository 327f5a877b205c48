/*
 * Declares asynchronous lookups of the recitor list, recitor data and per-aya audio data, keyed by
 * mushaf, recitor and aya ids, or by part number or index.
 */
using Quran.Application.Shared.Common.Interfaces;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace quranRCL.Shared.Commun.Interfaces
{
    public interface IAudioPlayerManager
    {
        Task<List<IRecitorDTO>> GetRecitorsList();
        Task<IRecitorDataDTO> GetRecitorData(int idRecitor);
        Task<IAyaAudioDTO> GetAudioFileDataByPartNumAndRecitor(int mushafId, int recitorId, int ayaId, int partNum);
        /// <summary>
        /// The three ints of the returned tuple carry no names here, so callers rely on their
        /// position.
        /// </summary>
        Task<(int, int, int)> GetNextAyaData(int mushafId, int recitorId, int ayaId);
        Task<IAyaAudioDTO> GetAyaAudioDataByAyaID(int mushafId, int currentRecitorId, int ayaId);
        Task<IAyaAudioDTO> GetAyaAudioDataByIndex(int mushafId, int currentRecitorId, int index);

        Task<IAyaAudioDTO> getAyaAudioDTO(int mushafId, int recitorId, int ayaId);
    }
}
