namespace quranRCL.Shared.Models
{
    using Microsoft.AspNetCore.Components.Web;

    /// <summary>
    /// ButtonMenuEventArgs.
    /// </summary>
    public class ButtonMenuEventArgs
    {
        /// <summary>
        /// Gets or sets action.
        /// </summary>
        public string action { get; set; }

        /// <summary>
        /// Mouse event that triggered the menu action.
        /// </summary>
        public MouseEventArgs args { get; set; }
    }
}
