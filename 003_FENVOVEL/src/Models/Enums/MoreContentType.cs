/*
 * Seven More-section content kinds; BzAbout is the zero default.
 */
namespace FENVOVEL.Models.Enums
{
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
}
