using BraroNix.Logging;
using BraroNix.SystemInfo;

namespace BraroNix.Accessibilty
{
  public static class Accessibility
  {
    public static void TriggerVoiceOver(string text)
    {
      if (!SystemInfo.SystemInfo.IsVoiceOver)
      {
        Logging.Logging.InternalLog(LogLevel.Warning, "VoiceOver is not enabled on the device.");
        return;
      }
      
      TriggerNativeVoiceOver(text);
    }

    private static void TriggerNativeVoiceOver(string text)
    {
#if __ANDROID__
      SystemInfo.SystemInfo.CurrentActivity.Window?.DecorView?.AnnounceForAccessibility(text);
#endif
    }
  }
}
