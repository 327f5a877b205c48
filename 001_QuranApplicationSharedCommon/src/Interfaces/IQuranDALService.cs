/*
 * Async read contract for Quran data: page content, mushaf info, suras, parts, verses, text
 * search, bookmark details and recitor audio. Every method except GetRecitorsList and
 * GetRecitorData is scoped by a mushafId, and results come back as interface DTO types.
 */
namespace Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Quran.Domain.Entities;

public interface IQuranDALService
{
    /// <summary>
    /// Turns stored Mark entities into display bookmarks; the wordsCount argument also appears on
    /// GetListPartsDTOAsync.
    /// </summary>
    Task<List<IMarkDTO>> GetMarksDataByMarks(List<Mark> marksList, int wordsCount, int mushafId);
    Task<string> GetQuranPageWordsContentByPageNum(int pageNum, int mushafId);
    Task<string> GetQuranPageArrayContentByPageNum(int pageNum, int mushafId);
    Task<IMushafDTO> GetMushafDTOAsync(int mushafId);
    Task<List<ISuraDTO>> GetListSuraDTOAsync(int mushafId);
    Task<List<IPartDTO>> GetListPartsDTOAsync(int mushafId, int wordsCount);
    Task<IAyaDTO> GetAyaDTOAsync(int mushafId, IAyaDTO ayaDTO);
    Task<IAdditionnalWordDataDTO> GetAdditionnalWordDataDTOAsync(int mushafId, int wordId);
    Task<List<IAyaDTO>> GetAyatsByWordsContent(int mushafId, string wordsContent);
    Task<List<IAyaSearchResultDTO>> GetAyatsByWordsText(int mushafId, string wordsContent, bool exactWord);
    Task<IAudioFileDataDTO> GetAudioFileDataByPartNumAndRecitor(int mushafId, int recitorId, int partNum);
    Task<List<IRecitorDTO>> GetRecitorsList();
    Task<IRecitorDataDTO> GetRecitorData(int recitorId, string audioBaseUrl);
}
