/*
 * Holds the values the markup uses to show one word: its text, whether it is selected, and an
 * IsLast string.
 */
#nullable disable
using Microsoft.AspNetCore.Components;

namespace quranRCL.Shared
{
    public partial class TomonWord
    {
        [Parameter]
        public string IsLast { get; set; }
        [Parameter]
        public string WordContent { get; set; }
        [Parameter]
        public bool SelectedWord { get; set; }
    }


}
