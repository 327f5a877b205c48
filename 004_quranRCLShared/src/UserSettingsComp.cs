/*
 * Applies the user's stored reading theme to the page through CSS custom properties. On the first
 * render only, it loads the saved settings through the settings manager and then calls
 * UpdateUserStyle. That method pushes the Quran font size and, depending on dark mode, the night
 * or day font and background colors through the JavaScript function BL_setCssGlobalVariable.
 */
using Microsoft.AspNetCore.Components;
using quranRCL.Shared.Managers;
using Microsoft.JSInterop;

namespace quranRCL.Shared
{
    public class UserSettingsComp : ComponentBase
    {
        [Inject] private IJSRuntime JS { get; set; }
        [Inject] private IUsersSettingsManager UsersSettingsManager { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after the first render, when JavaScript interop calls can be made, and only
            // once per component instance.
            if (firstRender)
            {
                await UsersSettingsManager.LoadStoredValues();
                UpdateUserStyle();
            }
        }
        public async Task UpdateUserStyle()
        {
            // Reads the current settings on each call, so calling it again reapplies any change.
            var settings = UsersSettingsManager.GetCurrent();
            JS.InvokeVoidAsync("BL_setCssGlobalVariable", "--quran-font-size", settings.QuranTheme.QuranFontSize);
            // The font size is set in both modes; only the two colors depend on dark mode.
            if (settings.IsDarkMode)
            {
                JS.InvokeVoidAsync("BL_setCssGlobalVariable", "--quran-font-color", settings.QuranTheme.QuranFontNightColor);
                JS.InvokeVoidAsync("BL_setCssGlobalVariable", "--quran-bg-color", settings.QuranTheme.QuranBgNightColor);
            }
            else
            {
                JS.InvokeVoidAsync("BL_setCssGlobalVariable", "--quran-bg-color", settings.QuranTheme.QuranBgColor);
                JS.InvokeVoidAsync("BL_setCssGlobalVariable", "--quran-font-color", settings.QuranTheme.QuranFontColor);
            }
        }
    }
}
