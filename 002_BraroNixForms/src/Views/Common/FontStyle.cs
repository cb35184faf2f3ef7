using Microsoft.Maui.Controls.Internals;
namespace BraroNix.Forms.Views.Common;

/// <summary>
/// Common FontStyle used in multiple SegmentedView items
/// </summary>
public class FontStyle : IFontElement
{
    /// <summary>
    /// The font style changed
    /// </summary>
    public event EventHandler FontStyleChanged;
    /// <summary>
    /// The font attributes
    /// </summary>
    private FontAttributes _fontAttributes;
    /// <summary>
    /// The font family
    /// </summary>
    private string _fontFamily = string.Empty;
    /// <summary>
    /// The font size
    /// </summary>
    private double _fontSize = 0D;
    /// <summary>
    /// The font autoscaling
    /// </summary>
    private bool _fontAutoScalingEnabled = true;
    /// <summary>
    /// Gets or sets the font attributes.
    /// </summary>
    /// <value>The font attributes.</value>
    public FontAttributes FontAttributes
    {
        get => _fontAttributes;
        set
        {
            // Assigning the same value fires no FontStyleChanged event, so re-setting a value
            // never triggers a font refresh in the handler.
            if (value == _fontAttributes)
                return;
            var oldFontAttributes = _fontAttributes;
            _fontAttributes = value;
            OnFontAttributesChanged(oldFontAttributes, value);
        }
    }
    /// <summary>
    /// Gets or sets the font family.
    /// </summary>
    /// <value>The font family.</value>
    public string FontFamily
    {
        get => _fontFamily;
        set
        {
            // This is an ordinal string comparison, so "Arial" and "arial" count as different and
            // raise the event.
            if (value == _fontFamily)
            {
                return;
            }

            var oldValue = _fontFamily;
            _fontFamily = value;
            OnFontFamilyChanged(oldValue, value);
        }
    }
    /// <summary>
    /// Gets or sets the size of the font.
    /// </summary>
    /// <value>The size of the font.</value>
    /// <example>
    /// 	<code lang="csharp"><![CDATA[
    /// var label = new Label{
    /// 	Text= "Hello",
    /// 	FontSize = 20
    /// };
    /// ]]></code>
    /// </example>
    public double FontSize
    {
        get => _fontSize;
        set
        {
            // Zero or a negative value is passed through unchanged. SetFontStyleState then uses
            // the font manager's default size in its place.
            if (value == _fontSize)
            {
                return;
            }

            var namedSize = _fontSize;
            _fontSize = value;

            OnFontSizeChanged(namedSize, value);
        }
    }
    /// <summary>
    /// Gets or sets the font auto scaling enabled.
    /// </summary>
    /// <value>The font auto scaling enabled.</value>
    public bool FontAutoScalingEnabled
    {
        get => _fontAutoScalingEnabled;
        set
        {
            // The flag ends up in Font.OfSize. When true, the platform may scale the text with the
            // user's accessibility font size.
            if (value == _fontAutoScalingEnabled)
            {
                return;
            }

            var oldValue = _fontAutoScalingEnabled;
            _fontAutoScalingEnabled = value;
            OnFontAutoScalingEnabledChanged(oldValue, value);
        }
    }

    /// <summary>
    /// Called when [font family changed].
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    public void OnFontFamilyChanged(string oldValue, string newValue)
    {
        // Every property change raises the same parameterless event. Listeners cannot tell which
        // property changed and must re-read the whole style.
        FontStyleChanged?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Called when [font size changed].
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    public void OnFontSizeChanged(double oldValue, double newValue)
    {
        FontStyleChanged?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Called when [font automatic scaling enabled changed].
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    public void OnFontAutoScalingEnabledChanged(bool oldValue, bool newValue)
    {
        FontStyleChanged?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Called when [font attributes changed].
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    public void OnFontAttributesChanged(FontAttributes oldValue, FontAttributes newValue)
    {
        FontStyleChanged?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Defaults the size of the font value creator.
    /// </summary>
    /// <returns>System.Double.</returns>
    public double FontSizeDefaultValueCreator() => 0D;
}
