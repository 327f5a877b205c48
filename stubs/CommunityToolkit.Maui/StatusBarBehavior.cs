// Stand-in for CommunityToolkit.Maui's StatusBarBehavior: keeps the status bar colour a page asks for.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Behaviors;

public class StatusBarBehavior : Behavior<Page>
{
    /// <summary>
    /// There is no status bar here; the colour is only held.
    /// </summary>
    public Color StatusBarColor { get; set; }
}
