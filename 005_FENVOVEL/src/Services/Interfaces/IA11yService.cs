/*
 * Contract with two calls: NotifyForNewPage, and SetFocus on any object.
 */
namespace FENVOVEL.Services.Interfaces;

public interface IA11yService
{
    void NotifyForNewPage();
    void SetFocus(object obj);
}
