/*
 * Wraps child content in a cascading value of this component, so descendants can receive it and
 * report exceptions through ProcessError, which stores the exception text and re-renders the
 * message div below the children.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;

namespace quranRCL.Shared
{
    public class Error : ComponentBase
    {
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        protected string ErrorMessage;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Cascading the instance itself lets any descendant take it as a cascading parameter.
            builder.OpenComponent<CascadingValue<Error>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(3, ChildContent);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\n");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "danger");
            // Before any ProcessError call the message is null, so the div renders empty.
            builder.AddContent(7, ErrorMessage);
            builder.CloseElement();
        }

        public void ProcessError(Exception ex)
        {
            // Keeps the message and the stack trace, and requests a re-render so the div shows
            // them.
            ErrorMessage = ex.Message + "\n" + ex.StackTrace;
            InvokeAsync(StateHasChanged);
        }

        [Inject]
        private ILogger<Error> Logger { get; set; }
    }
}
