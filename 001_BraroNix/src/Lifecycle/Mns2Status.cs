namespace BraroNix.Lifecycle;

/// <summary>
/// The lifecycle service's answer for this app version: go on (Pass), show a message (Info),
/// offer (Update) or demand (Force) an update, or stop the app (Kill, Erase).
/// </summary>
public enum Mns2Status
{
    Pass,
    Info,
    Update,
    Force,
    Kill,
    Erase
}
