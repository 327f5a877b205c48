/*
 * Turns clicks from list items into calls on the QuranApp it holds. Each sender kind casts the
 * payload to the type its case expects and calls the matching navigation or mark method.
 * InitUIEventsHandler has to run before the first event, because OnEventRaised calls the stored
 * app.
 */
using Microsoft.AspNetCore.Components;
using quranRCL.Shared.Enum;
using Quran.Application.Shared.Common.Interfaces;
using quranRCL.Shared.Commun.Interfaces;

namespace quranRCL.Shared.Managers
{
    public class UIEventsHandler
        : IUIEventsHandler
    {
        /// <summary>
        /// Set only by InitUIEventsHandler and read by every Click case.
        /// </summary>
        private QuranApp quranApp;

        public void InitUIEventsHandler(QuranApp _quranApp)
        {
            quranApp = _quranApp;
        }

        /// <summary>
        /// Only Click events act; other event types and unknown senders are ignored. dataObject
        /// must match the sender: an int page number, or the sura, part, mark or aya DTO, else the
        /// cast throws.
        /// </summary>
        public void OnEventRaised(UIEventsSenderType senderType, object dataObject, UIEventType eventType, EventArgs args)
        {
            switch (senderType)
            {
                
                case UIEventsSenderType.PageListItem:
                    if(eventType == UIEventType.Click)
                    {
                        // Unboxing needs a boxed int, so a null payload throws
                        // NullReferenceException here, while the interface casts below pass a null
                        // payload on to the Goto methods.
                        quranApp.GotoPage((int)dataObject);
                        // Navigation runs before the toggle, and the toggle fires on every click
                        // without checking whether the canvas is open.
                        quranApp.ToggleLeftSideCanvas();
                    }
                    break;
                case UIEventsSenderType.SuraListItem:
                    if (eventType == UIEventType.Click)
                    {
                        quranApp.GotoSura((ISuraDTO)dataObject);
                        quranApp.ToggleLeftSideCanvas();
                    }
                    break;
                case UIEventsSenderType.AhzabListItem:
                    if (eventType == UIEventType.Click)
                    {
                        quranApp.GotoPart((IPartDTO)dataObject);
                        quranApp.ToggleLeftSideCanvas();
                    }
                    break;
                case UIEventsSenderType.GoMarkListItem:
                    if (eventType == UIEventType.Click)
                    {
                        // Going to a mark or saving marks does not toggle the canvas, unlike the
                        // page, sura, part and aya cases.
                        quranApp.GotoMark((IMarkDTO)dataObject);
                    }
                    break;
                case UIEventsSenderType.SaveMarkListItem:
                    if (eventType == UIEventType.Click)
                    {
                        quranApp.UpdateMarksAsync();
                    }
                    break;
                case UIEventsSenderType.GoToAya:
                    if (eventType == UIEventType.Click)
                    {
                        quranApp.GoToAya((IAyaDTO)dataObject);
                        quranApp.ToggleLeftSideCanvas();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
