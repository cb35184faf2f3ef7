/*
 * Routes to whichever platform effect is registered under the identifier passed to base.
 */
using Xamarin.Forms;

namespace FENVOVEL.Effects
{
    public class BottomTabEffect : RoutingEffect
    {
        public BottomTabEffect() : base("FENVOVEL.Effects.BottomTabEffect")
        {
        }
    }
}
