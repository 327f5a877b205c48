// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui's BlazorWebView, RootComponent and RootComponentsCollection.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui;

public class BlazorWebView : View
{
    public string HostPage { get; set; }

    public RootComponentsCollection RootComponents { get; } = new RootComponentsCollection();
}

public class RootComponentsCollection : ObservableCollection<RootComponent>
{
}

public class RootComponent
{
    public string Selector { get; set; }

    public Type ComponentType { get; set; }
}
