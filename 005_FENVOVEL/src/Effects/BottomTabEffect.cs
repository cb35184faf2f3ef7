namespace FENVOVEL.Effects;

/// <summary>
/// Effect for the bottomtabview, switching between layouts and otherwise
/// </summary>
public class BottomTabEffect : RoutingEffect
{
    /// <summary>
    /// The id must match the name the platform effect is registered under, or no platform effect
    /// attaches.
    /// </summary>
    public BottomTabEffect() : base("FENVOVEL.Effects.BottomTabEffect")
    {
    }
}
