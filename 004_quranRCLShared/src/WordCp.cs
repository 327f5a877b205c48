/*
 * Renders one word as a div whose CSS class joins "word", the IsLast string and a selection class,
 * and toggles that selection on touch end. The SelectedWord setter keeps SelectedWordClass in
 * step, so both a value passed by the parent and the touch handler update the class. Exceptions
 * raised while toggling go to ProcessError on the cascaded Error component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;

namespace quranRCL.Shared
{
    public class WordCp : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Example: IsLast "last" with the word selected gives the class "word last
            // selectedWord".
            builder.AddAttribute(1, "class", "word " + IsLast + " " + SelectedWordClass);
            builder.AddAttribute(2, "ontouchend", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.TouchEventArgs>(this, ontouchend));
            builder.AddContent(3, WordContent);
            builder.CloseElement();
        }
        [CascadingParameter]
        public Error Error { get; set; }
        [Parameter]
        public string IsLast { get; set; }
        [Parameter]
        public string WordContent { get; set; }
        [Parameter]
        public bool SelectedWord 
        { 
            get
            {
                return selectedWord;
            }
            set
            {
                selectedWord = value;
                // The class string is derived here, so every assignment to SelectedWord, from a
                // parameter or from the handler, updates the styling.
                SelectedWordClass= value ? "selectedWord" : "";
            }
        }
        bool selectedWord;
        string SelectedWordClass= "";
 
        protected void ontouchend(Microsoft.AspNetCore.Components.Web.TouchEventArgs e)
        {
            try
            {
                // Toggling through the property runs the setter. Because the callback was created
                // with this component as receiver, Blazor re-renders it after the handler returns.
                // A later parameter update from the parent can overwrite the toggled value.
                SelectedWord = !SelectedWord;
            }
            catch (Exception ex)
            {
                Error.ProcessError(ex);
            }
        }
    }
}
