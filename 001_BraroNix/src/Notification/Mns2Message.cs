/*
 * Public notification message whose nullable flags and badge count can be left unset. It has the
 * content and sound fields of NotificationMessageRequest but no application or target lists.
 */
using System.Collections.Generic;

namespace BraroNix.Notification
{
  public class Mns2Message
  {
    public Dictionary<string, string> Parameters { get; set; }

    public string Content { get; set; }

    public string Title { get; set; }

    public bool? HighPriority { get; set; }

    public string SoundApple { get; set; }

    public string SoundAndroid { get; set; }

    public string SoundWindows { get; set; }

    public bool? MutableContentApple { get; set; }

    public int? BadgeCountApple { get; set; }
  }
}
