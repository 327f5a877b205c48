namespace quranRCL.Shared.Models
{
    using Microsoft.AspNetCore.Components.Web;

    /// <summary>
    /// ColorPickerMenuEventArgs.
    /// </summary>
    public class ColorPickerMenuEventArgs
    {
        /// <summary>
        /// Gets or sets color.
        /// </summary>
        public string color { get; set; }
        /// <summary>
        /// Mouse event that triggered the colour pick.
        /// </summary>
        public MouseEventArgs args { get; set; }
    }
}
