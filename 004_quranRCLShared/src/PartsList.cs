/*
 * Shows a searchable list of hizb entries, each with its hizb number, page number and a word
 * preview. The items arrive through PartsItems and are stored once at initialization. The sticky
 * toolbar's text field writes into searchTerm, whose setter rebuilds a filtered sequence that the
 * next render enumerates. Clicking an entry does not act on its own but forwards the item to the
 * injected UI events handler as an AhzabListItem click.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using MudBlazor;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;
using Quran.Application.Shared.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quranRCL.Shared
{
    public class PartsList : ComponentBase
    {
        [Parameter]
        public List<IPartDTO> PartsItems { get; set; }

        private MudTable<IPartDTO> mudTable;

        /// <summary>
        /// Filtered view that the render loop enumerates; it must be non-null before the first
        /// render, which the initialization below ensures.
        /// </summary>
        IEnumerable<IPartDTO> IPartDTOsSearch;

        private IEnumerable<IPartDTO> _IPartDTOs;


        private string _searchTerm = "";

        /// <summary>
        /// Setting the term, as the text field's ValueChanged does, replaces the filtered sequence
        /// so the next render reflects it.
        /// </summary>
        private string searchTerm
        {
            get
            {
                return _searchTerm;
            }

            set
            {
                _searchTerm = value;
                IPartDTOsSearch = GetIPartDTOs();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderFragment toolBarContent = toolBarBuilder =>
            {
                toolBarBuilder.OpenComponent<MudTextField<string>>(7);
                toolBarBuilder.AddComponentParameter(8, "Placeholder", "رقم الحزب");
                // Immediate makes the field push its value on each keystroke rather than on blur,
                // so the list filters as the user types.
                toolBarBuilder.AddComponentParameter(9, "Immediate", true);
                toolBarBuilder.AddComponentParameter(10, "Adornment", Adornment.End);
                toolBarBuilder.AddComponentParameter(11, "AdornmentIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
                toolBarBuilder.AddComponentParameter(12, "IconSize", Size.Medium);
                toolBarBuilder.AddComponentParameter(13, "Class", "mt-0");
                toolBarBuilder.AddComponentParameter(14, "Clearable", true);
                toolBarBuilder.AddComponentParameter(15, "Value", searchTerm);
                toolBarBuilder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchTerm = value));
                toolBarBuilder.CloseComponent();
            };

            RenderFragment paperContent = paperBuilder =>
            {
                paperBuilder.OpenComponent<MudToolBar>(5);
                paperBuilder.AddAttribute(6, "ChildContent", toolBarContent);
                paperBuilder.CloseComponent();
            };

            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Elevation", 25);
            builder.AddComponentParameter(2, "Style", "margin-bottom:20px;");
            builder.AddComponentParameter(3, "Class", "sticky");
            builder.AddAttribute(4, "ChildContent", paperContent);
            builder.CloseComponent();
            builder.AddMarkupContent(17, "\n");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "tab-list");
            // Enumerating here runs the deferred Where query, so each render re-tests every item
            // against the current term.
            foreach (var item in IPartDTOsSearch)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "style", "border-bottom: 1px solid var(--mud-palette-table-lines);padding: 5px; margin-bottom: 10px;");
                // Each div's lambda captures its own loop item, so the handler receives the
                // clicked entry as its data argument.
                builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => UIEventsHandler.OnEventRaised(UIEventsSenderType.AhzabListItem, item, UIEventType.Click, null)));
                builder.AddMarkupContent(23, "\n        الحزب ");
                builder.AddContent(24, item.HizbNum);
                builder.AddMarkupContent(25, " الصفحة ");
                builder.AddContent(26, item.PageNum);
                builder.AddMarkupContent(27, "\n        ");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "word-quran-list");
                // WordsPreview is inserted as raw markup rather than encoded text, so any tags in
                // it render as elements.
                builder.AddContent(30, (MarkupString)item.WordsPreview);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Keeps items whose HizbNum, written as decimal text, contains the term. An empty term
        /// keeps every item, and a term of 1 keeps hizb 1, 10 to 19, 21, 31 and so on.
        /// </summary>
        private IEnumerable<IPartDTO> GetIPartDTOs()
        {
            return _IPartDTOs.Where(e => e.HizbNum.ToString().Contains(_searchTerm));
        }

        protected override async Task OnInitializedAsync()
        {
            // PartsItems is read only here, so it must be non-null at initialization. The method
            // has no await, so both fields are set before the first render.
            _IPartDTOs = PartsItems;
            IPartDTOsSearch = _IPartDTOs;
        }


        [Inject]
        private IUIEventsHandler UIEventsHandler { get; set; }

    }
}
