// Stand-in for the NuGet package CommunityToolkit.Maui: HideKeyboardAsync on a text input. The soft
// keyboard is up while the input has focus, so hiding it takes the focus away.
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Core.Platform;

public static class KeyboardExtensions
{
    /// <summary>Hides the keyboard of the input; true when it was shown (the input had focus).</summary>
    public static Task<bool> HideKeyboardAsync(this ITextInput textInput, CancellationToken token = default)
    {
        token.ThrowIfCancellationRequested();
        if (textInput is VisualElement element && element.IsFocused)
        {
            element.Unfocus();
            return Task.FromResult(true);
        }
        return Task.FromResult(false);
    }
}
