/*
 * Android Material toggle group with one outlined button per segment. It keeps a list pairing each
 * button's view id with its segment index, which is read from the button Tag. It also turns the
 * group's check callbacks into SelectionChanged events that carry the segment index. Callers add
 * buttons, then call IndexButtonIds, then CheckByIndex. Colours and per-state fonts apply only to
 * the buttons present at the time of the call. The normal and selected fonts are kept in fields,
 * so each button switches typeface and size whenever its checked state changes.
 */
using Android.Graphics;
using Android.Runtime;
using Google.Android.Material.Button;
using Microsoft.Maui.Platform;

namespace BraroNix.Forms.Platforms.Android.Controls;

/// <summary>
/// MauiBottonToggleGroup is a part of the mauisegmentedview project.
/// This custom ui view handles the platform UI (for android).
/// Receive events from underlining MaterialButtonToggleGroup
/// </summary>
public class MauiButtonToggleGroup : MaterialButtonToggleGroup, MaterialButtonToggleGroup.IOnButtonCheckedListener
{
    /// <summary>
    /// Used when wrapping an existing Java object. It also calls Initialize, so the check listener
    /// gets registered on this path too.
    /// </summary>
    protected MauiButtonToggleGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
        Initialize();
    }

    /// <summary>
    /// Uses the current activity as the Android context.
    /// </summary>
    public MauiButtonToggleGroup(): base(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity)
    {
        Initialize();
    }

    /// <summary>
    /// Represents the method that will handle the SelectionChanged event of a toggle button group.
    /// The sender of the event is the MaterialButtonToggleGroup, and the selectedIndexId parameter
    /// indicates the index of the selected button.
    /// </summary>
    public event SelectionChangedEventHandler SelectionChanged;
    public delegate void SelectionChangedEventHandler(MaterialButtonToggleGroup sender, int selectedIndexId);

    /// <summary>
    /// Pairs of (Android view Id, segment index). Lookups take the first match. The list is rebuilt
    /// only by IndexButtonIds.
    /// </summary>
    private readonly List<(int viewId, int indexId)> _buttonIdIndex = [];

    protected void Initialize()
    {
        // Together with SelectionRequired, the group keeps one button checked once a selection
        // exists. Tapping the checked button does not clear it.
        SingleSelection = true;
        SelectionRequired = true;

        LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
        // The group is its own listener, so every check change lands in OnButtonChecked.
        AddOnButtonCheckedListener(this);
    }

    /// <summary>
    /// Each font field stays null until UpdateButtonStateFont sets that state. UpdateButtonFont
    /// skips null values, so a button keeps its theme font.
    /// </summary>
    private global::Android.Graphics.Typeface _selectedButtonTypeFace;
    private Microsoft.Maui.FontSize? _selectedButtonFontSize;
    private global::Android.Graphics.Typeface _normalButtonTypeFace;
    private Microsoft.Maui.FontSize? _normalButtonFontSize;

    public void AddButton(string title, int indexId)
    {
        // Without activity resources no button is added, and the segment does not appear.
        if (Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?.Resources == null)
        {
            return;
        }

        // Looks up the theme attribute by name and passes it as the button's default style
        // attribute. If the lookup finds nothing, it returns 0.
        var styleId = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.Resources.GetIdentifier(
            "materialButtonOutlinedStyle",
            "attr",
            Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.PackageName);

        // Tag holds the segment index that IndexButtonIds reads back. A width of 0 with weight 1
        // splits the row evenly; three buttons each get a third.
        var button = new MaterialButton(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity, null, styleId)
        {
            Text = title,
            Tag = indexId,
            LayoutParameters = new LayoutParams(0, LayoutParams.MatchParent, 1)
        };

        // Inserts at child position indexId. Android rejects a position greater than the current
        // child count.
        AddView(button, indexId);
    }

    /// <summary>
    /// Updates the font style of the button group.
    /// </summary>
    /// <param name="font">The font to apply to the button group.</param>
    /// <param name="fontManager">The font manager used to retrieve the typeface and font size.</param>
    /// <param name="isSelectedState">Indicates whether the font is for the selected state.</param>
    public void UpdateButtonStateFont(Microsoft.Maui.Font font, Microsoft.Maui.IFontManager fontManager, bool isSelectedState)
    {
        var typeFace = fontManager.GetTypeface(font);
        var fontSize = fontManager.GetFontSize(font);
        if (isSelectedState)
        {
            _selectedButtonTypeFace = typeFace;
            _selectedButtonFontSize = fontSize;
        }
        else
        {
            _normalButtonTypeFace = typeFace;
            _normalButtonFontSize = fontSize;
        }

        // Buttons added after this call get fonts only when their checked state changes or when
        // this method runs again.
        UpdateAllButtonsFonts();
    }

    public void SetSelectedButtonColors(Microsoft.Maui.Graphics.Color color)
    {

        // A transparent accent leaves the existing button colours in place.
        if (object.Equals(color, Microsoft.Maui.Graphics.Colors.Transparent))
        {
            return;
        }

        // Text is fixed: white for pressed or checked, dim gray otherwise.
        var textColor = Microsoft.Maui.Graphics.Colors.White.ToPlatform();
        var nonSelectedTextColor = Microsoft.Maui.Graphics.Colors.DimGray.ToPlatform();

        // Only the checked state is given the accent colour here.
        global::Android.Content.Res.ColorStateList backgroundTintList = new global::Android.Content.Res.ColorStateList(
            [
                [global::Android.Resource.Attribute.StateChecked],
            ],
            [
                color.ToPlatform().ToArgb(),
            ]);

        // Every checkable button gets an accent outline at 95% alpha, whether checked or not.
        global::Android.Content.Res.ColorStateList strokeColors = new global::Android.Content.Res.ColorStateList(
            [
                [global::Android.Resource.Attribute.StateChecked],
                [global::Android.Resource.Attribute.StateCheckable],
            ],
            [
                color.WithAlpha(0.95f).ToPlatform().ToArgb(),
                color.WithAlpha(0.95f).ToPlatform().ToArgb()
            ]);

        // Pressed buttons ripple with the accent at 12% alpha. Other enabled buttons get a
        // transparent ripple.
        global::Android.Content.Res.ColorStateList rippleColors = new global::Android.Content.Res.ColorStateList(
            [
                [global::Android.Resource.Attribute.StatePressed],
                [global::Android.Resource.Attribute.Enabled],
            ],
            [
                color.WithAlpha(0.12f).ToPlatform().ToArgb(),
                Microsoft.Maui.Graphics.Colors.Transparent.ToPlatform().ToArgb()
            ]);

        // The first matching state wins. A checked button is also checkable, but it matches the
        // checked state first and shows white.
        global::Android.Content.Res.ColorStateList textColors = new global::Android.Content.Res.ColorStateList(
            [
                [global::Android.Resource.Attribute.StatePressed],
                [global::Android.Resource.Attribute.StateChecked],
                [global::Android.Resource.Attribute.StateCheckable],
            ],
            [
                textColor.ToArgb(),
                textColor.ToArgb(),
                nonSelectedTextColor.ToArgb(),
            ]);

        // Only covers buttons present now, which is why RefreshSegments calls this after adding
        // them.
        foreach (var button in GetButtons())
        {
            button.BackgroundTintList = backgroundTintList;
            button.StrokeColor = strokeColors;
            button.RippleColor = rippleColors;
            button.SetTextColor(textColors);
        }
    }

    private void UpdateAllButtonsFonts()
    {
        foreach (var button in GetButtons())
        {
            UpdateButtonFont(button);
        }
    }

    private void UpdateButtonFont(MaterialButton button)
    {
        // The checked state picks the selected-state fonts. Unchecked buttons use the normal-state
        // fonts.
        var isSelectedState = button.Checked;
        var typeFace = isSelectedState ? _selectedButtonTypeFace : _normalButtonTypeFace;
        var fontSize = isSelectedState ? _selectedButtonFontSize : _normalButtonFontSize;

        if (typeFace != null)
        {
            button.Typeface = typeFace;
        }

        if (fontSize.HasValue)
        {
            // Unit and value come from the font manager's size, so scaled units are kept.
            button.SetTextSize(fontSize.Value.Unit, fontSize.Value.Value);
        }
    }

    /// <summary>
    /// Called both for the button losing its check and the one gaining it. Both refresh their font,
    /// but only the checked one raises SelectionChanged.
    /// </summary>
    public void OnButtonChecked(MaterialButtonToggleGroup buttonGroup, int viewId, bool isChecked)
    {
        var button = buttonGroup?.FindViewById<MaterialButton>(viewId);
        if (button != null)
        {
            UpdateButtonFont(button);
        }

        if (!isChecked)
        {
            return;
        }

        // Gives -1 when the view id is not in the map.
        var indexId = GetIndexIdByViewId(viewId);
        SelectionChanged?.Invoke(this, indexId);
    }

    public void CheckByIndex(int indexId)
    {
        // Only an empty map is rebuilt here; a stale, non-empty map stays as it is.
        if (_buttonIdIndex.Count == 0)
        {
            IndexButtonIds();
        }

        // An index with no button, such as -1, leaves the checked state unchanged.
        if (_buttonIdIndex.Any(x => x.indexId == indexId))
        {
            // Checking by view id goes through OnButtonChecked, which raises SelectionChanged.
            Check(_buttonIdIndex.First(x => x.indexId == indexId).viewId);
        }
    }

    public void IndexButtonIds()
    {
        _buttonIdIndex.Clear();

        foreach (var button in GetButtons())
        {
            // Buttons without a Tag are left out of the map, so they can never be checked by
            // index.
            if (button.Tag != null)
            {
                var indexId = Convert.ToInt32(button.Tag);
                _buttonIdIndex.Add((button.Id, indexId));
            }
        }
    }

    private int GetIndexIdByViewId(int viewId)
    {
        if (!_buttonIdIndex.Any())
        {
            IndexButtonIds();
        }

        // Returns the first matching pair's segment index, or -1 if no pair matches.
        return _buttonIdIndex.Any(x => x.viewId == viewId)
            ?_buttonIdIndex.First(x => x.viewId == viewId).indexId
            :-1;
    }

    private List<MaterialButton> GetButtons()
    {
        var buttons = new List<MaterialButton>();

        // Child views that are not Material buttons are skipped. The remaining buttons keep their
        // child order.
        for (var x = 0; x < ChildCount; x++)
        {
            if (GetChildAt(x) is MaterialButton materialButton)
            {
                buttons.Add(materialButton);
            }
        }

        return buttons;
    }
}
