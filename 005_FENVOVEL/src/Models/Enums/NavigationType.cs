
/*
 * Eight navigation modes; Push is 0, so an unset value reads as Push.
 */
namespace FENVOVEL.Models.Enums;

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
