/*
 * Manages a list of UserSettings with a current entry and asynchronous load and save, plus helpers
 * that change the custom entry's night mode, font size and recitor, and that read or step the
 * reading speed and the page count to display.
 */
using quranRCL.Shared.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quranRCL.Shared.Managers
{
    public interface IUsersSettingsManager
    {
        void CopyDefaultToCustom();
        void SetDefaultValues();
        void ToggleNightModeForCustom();
        /// <summary>
        /// Each of these step methods returns an int to the caller.
        /// </summary>
        int IncreaseQuranFontForCustom();
        int DecreaseQuranFontForCustom();
        int IncreaseReadingSpeed();
        int DecreaseReadingSpeed();
        int GetReadingSpeed();
        int GetQuranPagesCountToDisplay();

        void Add(UserSettings obj);
        void Delete(UserSettings obj);
        UserSettings GetCurrent();
        List<UserSettings> GetList();
        Task LoadStoredValues();
        Task Save();
        void SetCurrent(UserSettings obj);
        void SetCurrentRecitorIdForCustom(int selectedRecitorId);

        int GetCurrentRecitorIdForCustom();
        void Update(UserSettings obj);

        string GetClassName();
    }
}
