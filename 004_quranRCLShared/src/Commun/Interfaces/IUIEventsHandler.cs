/*
 * Bound to a QuranApp, then handles UI events by sender type; args may be omitted and default to
 * null.
 */
using System;
using quranRCL.Shared.Enum;

namespace quranRCL.Shared.Commun.Interfaces
{
    public interface IUIEventsHandler
    {
        void InitUIEventsHandler(QuranApp _quranApp);
        void OnEventRaised(UIEventsSenderType senderType, object dataObject, UIEventType eventType, EventArgs args = null);
    }
}
