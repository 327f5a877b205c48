/*
 * Receives auto-scroll state, speed and a callback raised with ButtonMenuEventArgs from its parent
 * component.
 */
using Microsoft.AspNetCore.Components;
using quranRCL.Shared.Models;

namespace quranRCL.Shared;

public partial class ReadingAutoScrollMenuUI: ComponentBase
{
    [Parameter] public string ReadingAutoScrollState { get; set; }
    [Parameter] public int Speed { get; set; }
    [Parameter] public EventCallback<ButtonMenuEventArgs> OnEventFired { get; set; }
}
