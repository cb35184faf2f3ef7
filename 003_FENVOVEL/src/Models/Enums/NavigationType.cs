/*
 * Eight navigation modes; Push is the zero default value.
 */
namespace FENVOVEL.Models.Enums
{
    public enum NavigationType
    {
        Push,
        PushModal,
        RootView,
        MasterPush,
        MasterSet,
        DetailSet,
        TabSet,
        LazyTabSet
    }
}
