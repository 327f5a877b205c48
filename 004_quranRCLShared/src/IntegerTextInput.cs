/*
 * Renders a MudBlazor integer field with two floating buttons that lower or raise the value by
 * ten, all bound to BindingValue. BindingValue supports two-way binding through
 * BindingValueChanged. Its setter accepts only values from ValMini to ValMaxi and raises the
 * change event, and its getter returns DefaultValue while the stored value is zero. The field's
 * ValueChanged and both buttons write through that one setter, so the range check covers every
 * edit path.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace quranRCL.Shared
{
    public class IntegerTextInput : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "padding-bottom: 0.5rem;");
            builder.OpenComponent<MudNumericField<int>>(2);
            builder.AddComponentParameter(3, "Label", Label);
            builder.AddComponentParameter(4, "Variant", Variant.Text);
            builder.AddComponentParameter(5, "Min", ValMini);
            builder.AddComponentParameter(6, "Max", ValMaxi);
            builder.AddComponentParameter(7, "Style", "margin:10px;");
            builder.AddComponentParameter(8, "Value", BindingValue);
            // Typed input goes through the BindingValue setter, so an out-of-range entry is
            // dropped and the stored value stays as it was.
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<int>(this, (int value) => { BindingValue = value; }));
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\n    ");
            builder.OpenComponent<MudFab>(11);
            builder.AddComponentParameter(12, "Color", Color.Error);
            builder.AddComponentParameter(13, "Label", "10-");
            builder.AddComponentParameter(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, remove10));
            builder.CloseComponent();
            builder.AddMarkupContent(15, "\n    ");
            builder.OpenComponent<MudFab>(16);
            builder.AddComponentParameter(17, "Color", Color.Info);
            builder.AddComponentParameter(18, "Label", "10+");
            builder.AddComponentParameter(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, add10));
            builder.CloseComponent();
            builder.CloseElement();
        }
        [Parameter]
        public int DefaultValue { get; set; }
        [Parameter]
        public int ValMaxi { get; set; }
        [Parameter]
        public int ValMini { get; set; }

        /// <summary>
        /// Backing value for BindingValue; zero is read as "not set yet".
        /// </summary>
        private int intValue;

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public EventCallback<int> BindingValueChanged { get; set; }
        [Parameter]
        public int BindingValue
        {
            get
            {
                // Zero counts as unset. Example: with DefaultValue 5 and ValMini at most 0,
                // setting 0 stores 0 and reports 0, but the next read turns it back into 5.
                if (intValue == 0)
                    intValue = DefaultValue;
                return intValue;
            }
            set
            {
                // Setting the current value again returns early, so no change event is raised.
                if (intValue == value)
                    return;
                // Example: with ValMini 1 and ValMaxi 100, add10 from 95 tries 105, which fails
                // this check, so the value stays 95 and no event fires. If both bounds keep their
                // default of 0, only 0 passes.
                if (value <= ValMaxi && value >= ValMini)
                {
                    intValue = value;
                    BindingValueChanged.InvokeAsync(intValue);
                }
            }
        }
        void add10()
        {
            BindingValue += 10;
        }
        void remove10()
        {
            BindingValue -= 10;
        }

        protected override void OnInitialized()
        {
        }
    }
}
