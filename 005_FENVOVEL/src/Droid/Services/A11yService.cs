/*
 * Sends accessibility events through Android's AccessibilityManager, which is fetched lazily from
 * the current activity and cached in a field. Both public methods act only when touch exploration
 * is enabled. One announces a window change for a new page. The other marks a view as important
 * for accessibility and sends a focus event with that view as its source.
 */
using Android.Content;
using Android.Views.Accessibility;
using FENVOVEL.Services.Interfaces;
using View = Android.Views.View;

namespace FENVOVEL.Droid.Services;

public class A11yService : IA11yService
{
    private AccessibilityManager _accessibilityManager;
    
    public void NotifyForNewPage()
    {
        // GetAccessibilityManager must run first, because the condition below reads the field it
        // fills.
        var accessibilityManager = GetAccessibilityManager();
        if (_accessibilityManager.IsTouchExplorationEnabled)
        {
            var ev = AccessibilityEvent.Obtain();
            ev.EventType = EventTypes.WindowsChanged;
            
            accessibilityManager.SendAccessibilityEvent(ev);
        }
    }
    
    public void SetFocus(object obj)
    {
        var accessibilityManager = GetAccessibilityManager();
        // Objects that are not Android Views are ignored without an event.
        if (_accessibilityManager.IsTouchExplorationEnabled && obj is View view)
        {
            // set view as important to ensure that it can gain focus with the accessibility service
            view.ImportantForAccessibility = ImportantForAccessibility.Yes;
            
            var ev = AccessibilityEvent.Obtain();
            
            ev.EventType = EventTypes.ViewFocused;
            ev.EventTime = DateTimeOffset.Now.ToUnixTimeSeconds();
            ev.SetSource(view);
            ev.FullScreen = false;
            
            accessibilityManager.SendAccessibilityEvent(ev);     
        }
    }
    
    private AccessibilityManager GetAccessibilityManager()
    {
        // Cached after the first call, so the manager comes from whichever activity was current at
        // that time.
        if (_accessibilityManager == null)
        {
            _accessibilityManager = (AccessibilityManager)Platform.CurrentActivity.GetSystemService(Context.AccessibilityService);
        }
        
        return _accessibilityManager;
    }
}
