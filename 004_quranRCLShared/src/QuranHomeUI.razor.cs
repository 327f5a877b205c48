/*
 * Keeps the layout's theme and dark-mode state, letting user settings override the local flag.
 * Assigning UserSettings re-renders the layout. The IsDarkMode getter copies
 * userSettings.IsDarkMode into _isDarkMode whenever settings exist, so that value wins over one
 * written through the setter.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using quranRCL.Shared.Models;

namespace quranRCL.Shared;

public partial class QuranHomeUI : LayoutComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    private UserSettings userSettings;
    private MudTheme QuranCustomTheme;
    private bool _isDarkMode;
    private MudThemeProvider themeProvider;
    /// <summary>
    /// Only the app bar background differs from the defaults, with separate light and dark colours.
    /// </summary>
    private MudTheme DefaultCustomTheme = new MudTheme()
    {
        PaletteLight = new PaletteLight()
        {
            AppbarBackground = "#0b4564"
        },
        PaletteDark = new PaletteDark()
        {
            AppbarBackground = "#062f44"
        }
    };

    public UserSettings UserSettings
    {
        get => userSettings;

        set
        {
            userSettings = value;
            StateHasChanged();
        }
    }

    public bool IsDarkMode
    {
        get
        {
            if (userSettings != null)
            {
                _isDarkMode = userSettings.IsDarkMode;
            }
            return _isDarkMode;
        }
        set
        {
            // An unchanged value skips the re-render.
            if (_isDarkMode != value)
            {
                _isDarkMode = value;
                StateHasChanged();
            }
        }
    }


    protected override async Task OnInitializedAsync()
	{
		QuranCustomTheme = new MudTheme();
	}
}
