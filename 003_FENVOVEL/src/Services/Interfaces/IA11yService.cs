/*
 * Declares accessibility operations for screen-reader speech, focus changes and new-page
 * notification, plus a text-scaling flag with a callback for its changes.
 */
using System;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Services.Interfaces
{
    public interface IA11yService
    {
        void Speak(string text);
        bool IsInVoiceOverMode();
        void NotifyForNewPage();
        void ChangeA11YFocus(View xfView);

        void SetFocus(object obj);

        bool IsTextScaled { get; }

        void TextScaledChangeHandler(Action<bool> textScaledChangeHandler);
    }
}
