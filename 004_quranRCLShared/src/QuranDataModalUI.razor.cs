/*
 * Holds a start-edge drawer and its tabs, given sura, part and page-count data as parameters.
 * OpenDrawer marks it open and sets activeTabPending. The next OnAfterRenderAsync clears that flag
 * and passes the ActiveTab parameter to SetActiveTab, which activates that panel on the tabs
 * reference.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Quran.Application.Shared.Common.Interfaces;

namespace quranRCL.Shared;

public partial class QuranDataModalUI : ComponentBase
{
    [Parameter] public List<ISuraDTO> SuratList { get; set; }
    [Parameter]	public List<IPartDTO> PartsList { get; set; }
    [Parameter] public int PagesCount { get; set; }
    [Parameter] public Enum.UIListTabTitles ActiveTab { get; set; }
    
    private bool open = false;
    private Anchor anchor;
    MudTabs tabs;
    private bool activeTabPending;

    private string SuraTabCss;
    private string PagesTabCss;
    private string AhzabTabCss;

    private void OpenDrawer(Anchor anchor)
    {
        open = true;
        // Tab selection waits for a render instead of happening here, so the drawer's markup is
        // drawn first.
        activeTabPending = true;
        this.anchor = anchor;
    }

    public async Task ToggleCanvas()
    {
        // This only ever opens the drawer; closing goes through OffCanvas.
        OpenDrawer(Anchor.Start);        
	}

    public void OffCanvas()
    {
        open = false;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Applied on the render after the drawer opens, so a tab the user then picks by hand
        // stays until the drawer is opened again.
        if (activeTabPending)
        {
            activeTabPending = false;
            SetActiveTab(ActiveTab);
        }
    }

    public void SetActiveTab(Enum.UIListTabTitles activeTab)
    {
        // The enum value itself is passed as the panel identifier to look up.
        tabs.ActivatePanel(activeTab);
        
    }

}
