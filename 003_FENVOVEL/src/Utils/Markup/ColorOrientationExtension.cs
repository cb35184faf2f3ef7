/*
 * Specializes OrientationExtension for Color and adds no members of its own.
 */
using Xamarin.Forms;
using FENVOVEL.Services.Interfaces;
using Xamarin.Essentials;

namespace FENVOVEL.Utils.Markup
{
    public class ColorOrientationExtension : OrientationExtension<Color>
    {
    }
}
