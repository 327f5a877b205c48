/*
 * Keeps the user's display and reading settings through the LocalStorageAbstractClass base, which
 * receives Blazored's ILocalStorageService and holds the stored entries in list. SetDefaultValues
 * creates two entries with the same values, titled Custom and Default, makes Custom current and
 * saves. The other methods look up the first entry titled Custom, change one setting and pass the
 * entry to Update; the speed and font methods also store it in current. The font size is kept as a
 * rem string that getRemValue turns back into a number, and that number also sets how many Quran
 * pages to display.
 */
namespace quranRCL.Shared.Managers;
using Blazored.LocalStorage;
using global::quranRCL.Shared.Classes;
using global::quranRCL.Shared.Models;
using Microsoft.Extensions.Logging;

/// <summary>
/// Users.
/// </summary>
public class UsersSettingsManager : LocalStorageAbstractClass<UserSettings>, IUsersSettingsManager
{
    /// <summary>
    /// Size change per click in rem, matching the one-decimal rounding in getRemValue.
    /// </summary>
    private const double QURAN_FONT_SIZE_STEP = 0.1; // rem

    /// <summary>
    /// Initializes a new instance of the <see cref="UsersSettingsManager"/> class.
    /// </summary>
    /// <param name="localStorage">Objet de stockage local.</param>
    /// <param name="logger">Objet de logging.</param>
    public UsersSettingsManager(ILocalStorageService localStorage, ILogger<UsersSettingsManager> logger)
        : base(localStorage, logger)
    {
    }

    /// <summary>
    /// Strips "Manager" from the runtime type name; for this class the result is "UsersSettings".
    /// </summary>
    public override string GetClassName()
    {
        return this.GetType().Name.Replace("Manager", string.Empty);
    }

    /// <summary>
    /// Copies only IsDarkMode and QuranTheme. The theme is a reference, so afterwards both entries
    /// point to the same QuranTheme object, and a later font change on Custom also changes Default
    /// in memory.
    /// </summary>
    public override void CopyDefaultToCustom()
    {
        // Both titles must exist; a missing one gives null, and the property access below throws.
        UserSettings defaultValue = this.list.Where(z => z.Title == "Default").FirstOrDefault()!;
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;

        currentValue.IsDarkMode = defaultValue.IsDarkMode;
        currentValue.QuranTheme = defaultValue.QuranTheme;

        this.Update(currentValue);
    }

    /// <summary>
    /// SetDefaultValues.
    /// </summary>
    public override void SetDefaultValues()
    {
        /* Quran Themes Predefined */

        this.list = new List<UserSettings>();

        // Custom (Id 1) is the entry every other method edits; Default (Id 2) starts with the same
        // values.
        this.list.Add(new UserSettings
        {
            Id = 1,
            Title = "Custom",
            DateUpdate = DateTime.Now,
            IsDarkMode = false,
            QuranTheme = new QuranTheme
            {
                QuranFontColor = "#000000",
                QuranBgColor = "#f6c7af",
                QuranFontSize = $"2rem",
                QuranFontNightColor = "#ffffff",
                QuranBgNightColor = "#00020f",
            },
            ExtraObjJson = "",
            CurrentRecitorId = 2,
            ReadingSpeed = 10,
        });

        this.list.Add(new UserSettings
        {
            Id = 2,
            Title = "Default",
            DateUpdate = DateTime.Now,
            IsDarkMode = false,
            QuranTheme = new QuranTheme
            {
                QuranFontColor = "#000000",
                QuranBgColor = "#f6c7af",
                QuranFontSize = $"2rem",
                QuranFontNightColor = "#ffffff",
                QuranBgNightColor = "#00020f",
            },
            ExtraObjJson = "",
            CurrentRecitorId = 2,
            ReadingSpeed = 10,
        });

        this.SetCurrent(this.list.Where(z => z.Title == "Custom").First());
        this.Save();
        this.Logger.LogInformation($"SetDefaultValues is finished.");
    }

    /// <summary>
    /// Permet de choisir la récitation pour Custom.
    /// </summary>
    /// <param name="selectedRecitorId">ID de récitation.</param>
    public void SetCurrentRecitorIdForCustom(int selectedRecitorId)
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;
        currentValue.CurrentRecitorId = selectedRecitorId;
        this.Update(currentValue);
    }

    public int GetCurrentRecitorIdForCustom()
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;

        // A zero id is replaced by 2 through SetCurrentRecitorIdForCustom, which edits this same
        // first Custom entry, so the return below gives 2.
        if (currentValue.CurrentRecitorId == 0)
        {
            this.SetCurrentRecitorIdForCustom(2);
        }

        return currentValue.CurrentRecitorId;
    }

    /// <summary>
    /// ToggleNightModeForCustom.
    /// </summary>
    public void ToggleNightModeForCustom()
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;
        currentValue.IsDarkMode = !currentValue.IsDarkMode;
        this.Update(currentValue);
    }

    public void SetDarkModeForCustom(bool IsDarkMode = true)
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;
        currentValue.IsDarkMode = IsDarkMode;
        this.Update(currentValue);
    }

    public int GetReadingSpeed()
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;
        return currentValue.ReadingSpeed;
    }

    public int IncreaseReadingSpeed()
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;

        // Speed steps by 1 below 30 and by 5 from 30 up, and stops once it reaches 120: 29 goes to
        // 30, 30 to 35, and 118 to 123, after which it stays.
        if (currentValue.ReadingSpeed >= 120)
        {
            return currentValue.ReadingSpeed;
        }

        int step = 1;
        if (currentValue.ReadingSpeed < 30)
        {
            step = 1;
        }
        else
        {
            step = 5;
        }

        currentValue.ReadingSpeed = currentValue.ReadingSpeed + step;
        this.Update(currentValue);
        this.current = currentValue;
        return currentValue.ReadingSpeed;
    }

    public int DecreaseReadingSpeed()
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;
        // Speed falls by 1 below 30 and by 5 from 30 up, and stops at 1 or less; 30 drops to 25,
        // while one increase from 25 gives 26.
        if (currentValue.ReadingSpeed <= 1)
        {
            return currentValue.ReadingSpeed;
        }

        int step = 1;
        if (currentValue.ReadingSpeed < 30)
        {
            step = 1;
        }
        else
        {
            step = 5;
        }

        currentValue.ReadingSpeed = currentValue.ReadingSpeed - step;
        this.Update(currentValue);
        this.current = currentValue;
        return currentValue.ReadingSpeed;
    }

    public int IncreaseQuranFontForCustom()
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;

        // The page count comes from the size before the change: at "2rem" it returns 6 and stores
        // "2.1rem". Growth stops once the size reaches 7.
        double remVal = this.getRemValue(currentValue!.QuranTheme!.QuranFontSize!);
        int pagesToDisplay = this.getPagesToDisplay(remVal);
        if (remVal < 7)
        {
            // The number is formatted in the current culture, then its decimal separator is turned
            // into a dot, so "2,1rem" becomes "2.1rem".
            currentValue.QuranTheme.QuranFontSize = $"{remVal + QURAN_FONT_SIZE_STEP}rem".Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
            this.Update(currentValue);
            this.current = currentValue;
        }

        return pagesToDisplay;
    }

    /// <summary>
    /// Maps a rem size to a page count: below 1 gives 10, below 2 gives 8, below 3 gives 6, and 3
    /// or more gives 4; only NaN reaches the final return.
    /// </summary>
    private int getPagesToDisplay(double sizeValue)
    {
        if (sizeValue < 1d)
        {
            return 10;
        }

        if ((1d <= sizeValue) && (sizeValue < 2d))
        {
            return 8;
        }

        if ((2d <= sizeValue) && (sizeValue < 3d))
        {
            return 6;
        }

        if (3d <= sizeValue)
        {
            return 4;
        }

        return 8;
    }

    public int GetQuranPagesCountToDisplay()
    {
        int pagesToDisplay = 8;
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;
        double remVal = this.getRemValue(currentValue!.QuranTheme!.QuranFontSize!);
        pagesToDisplay = this.getPagesToDisplay(remVal);
        this.Logger.LogInformation($"GetQuranPagesCountToDisplay font  size {currentValue!.QuranTheme!.QuranFontSize} rem value {remVal} pagestodisplay {pagesToDisplay}.");
        return pagesToDisplay;
    }

    public int DecreaseQuranFontForCustom()
    {
        UserSettings currentValue = this.list.Where(z => z.Title == "Custom").FirstOrDefault()!;

        double remVal = this.getRemValue(currentValue!.QuranTheme!.QuranFontSize!);
        int pagesToDisplay = this.getPagesToDisplay(remVal);

        // Shrinking stops at 1.2: 1.3 becomes 1.2, and 1.2 is left as it is. As with increases,
        // the returned count belongs to the size before the change.
        if (remVal > 1.2)
        {
            currentValue.QuranTheme.QuranFontSize = $"{remVal - QURAN_FONT_SIZE_STEP}rem".Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
            this.Update(currentValue);
            this.current = currentValue;
        }

        return pagesToDisplay;
    }

    /// <summary>
    /// Turns "2.1rem" into 2.1. It removes "rem", swaps the dot for the current culture's separator
    /// so float.Parse accepts it, and rounds to one decimal. An empty string gives 0, which
    /// getPagesToDisplay maps to 10 pages.
    /// </summary>
    private double getRemValue(string val)
    {
        if (val == string.Empty)
        {
            return 0;
        }

        return Math.Round(float.Parse(val.Replace("rem", string.Empty).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)), 1);
    }
}
