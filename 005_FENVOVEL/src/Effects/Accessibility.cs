namespace FENVOVEL.Effects;

/// <summary>
/// Tells assistive technology what an element is (a button, a link, a header). The platform's
/// effect named "FENVOVEL.Effects.AccessibilityEffect" applies the traits; where none is
/// registered the traits are only kept on the element.
/// </summary>
public static class Accessibility
{
    [Flags]
    public enum AccessibilityTrait
    {
        None = 0,
        Button = 1,
        Link = 2,
        Header = 4,
        Image = 8,
        Selected = 16
    }

    public static readonly BindableProperty AccessibilityTraitsProperty = BindableProperty.CreateAttached(
        "AccessibilityTraits", typeof(AccessibilityTrait), typeof(Accessibility), AccessibilityTrait.None, propertyChanged: OnAccessibilityTraitsChanged);

    public static AccessibilityTrait GetAccessibilityTraits(BindableObject view) => (AccessibilityTrait)view.GetValue(AccessibilityTraitsProperty);

    public static void SetAccessibilityTraits(BindableObject view, AccessibilityTrait value) => view.SetValue(AccessibilityTraitsProperty, value);

    private static void OnAccessibilityTraitsChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is Element element && !element.Effects.OfType<AccessibilityEffect>().Any())
        {
            element.Effects.Add(new AccessibilityEffect());
        }
    }

    private class AccessibilityEffect : RoutingEffect
    {
        public AccessibilityEffect() : base($"{Constants.AppSettingsConstants.EffectGroupName}.AccessibilityEffect")
        {
        }
    }
}
