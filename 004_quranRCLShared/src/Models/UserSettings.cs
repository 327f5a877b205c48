/*
 * One stored settings profile, found by its inherited Title: dark mode, Quran theme, reciter id
 * and reading speed, the last two being public fields.
 */
namespace quranRCL.Shared.Models
{
    using global::quranRCL.Shared.Commun.Interfaces;

    /// <summary>
    /// Paramètres de l'utilisateur.
    /// </summary>
    public class UserSettings : StorableObject
    {
        public bool IsDarkMode { get; set; }

        public QuranTheme QuranTheme { get; set; }

        public int CurrentRecitorId;

        public int ReadingSpeed;
    }

    public class QuranTheme
    {
        public string QuranFontColor { get; set; }

        public string QuranBgColor { get; set; }

        /// <summary>
        /// Size as a rem string, such as "2rem", read by getRemValue.
        /// </summary>
        public string QuranFontSize { get; set; }

        public string QuranFontNightColor { get; set; }

        public string QuranBgNightColor { get; set; }
    }
}
