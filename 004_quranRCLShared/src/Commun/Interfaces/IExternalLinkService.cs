/*
 * A single asynchronous operation that opens a given URL outside the app.
 */
using System.Threading.Tasks;

namespace quranRCL.Shared.Commun.Interfaces
{
    public interface IExternalLinkService
    {
        /// <param name="url">URL to open</param>
        Task OpenExternalLink(string url);
    }
}
