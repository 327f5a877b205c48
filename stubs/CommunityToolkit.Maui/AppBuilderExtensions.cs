// Stand-in for CommunityToolkit.Maui's AppBuilderExtensions (UseMauiCommunityToolkitMediaElement).
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]

namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    /// <summary>
    /// On a device this registers the MediaElement's platform handler; the stand-in MediaElement
    /// plays by itself, so it only has to be usable from the builder chain.
    /// </summary>
    public static MauiAppBuilder UseMauiCommunityToolkitMediaElement(this MauiAppBuilder builder)
    {
        return builder;
    }
}
