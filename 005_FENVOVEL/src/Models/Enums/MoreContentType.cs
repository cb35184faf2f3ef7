/*
 * Seven content kinds; BzAbout is 0, so an unset value is BzAbout.
 */
namespace FENVOVEL.Models.Enums;

public enum MoreContentType
{
    BzAbout,
    DouaneAbout,
    DouaneBorderControl,
    BzContact,
    DouaneContact,
    AboutApp,
    Help
}
