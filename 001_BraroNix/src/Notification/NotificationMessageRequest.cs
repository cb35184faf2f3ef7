/*
 * Notification send request serialized with Newtonsoft.Json. Each property maps to the camelCase
 * name in its JsonProperty attribute, so renaming a property does not change the wire format.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraroNix.Notification
{
  internal class NotificationMessageRequest
  {
    [JsonProperty(@"application")] 
    public string Application { get; set; }

    [JsonProperty(@"content")] 
    public string Content { get; set; }

    [JsonProperty(@"title")] 
    public string Title { get; set; }

    [JsonProperty(@"parameters")] 
    public Dictionary<string, string> Parameters { get; set; }

    [JsonProperty(@"highPriority")] 
    public bool? HighPriority { get; set; }

    [JsonProperty(@"soundApple")] 
    public string SoundApple { get; set; }
    
    [JsonProperty(@"soundAndroid")]
    public string SoundAndroid { get; set; }

    [JsonProperty(@"soundWindows")]
    public string SoundWindows { get; set; }

    [JsonProperty(@"mutableContentApple")] 
    public bool? MutableContentApple { get; set; }

    [JsonProperty(@"badgeCountApple")]
    public int? BadgeCountApple { get; set; }

    /// <summary>
    /// Targets are split across three lists (user keys, device ids and topics), and nothing here
    /// checks that any of them is set.
    /// </summary>
    [JsonProperty(@"userKeys")] 
    public List<string> UserKeys { get; set; }
    
    [JsonProperty(@"deviceIds")] 
    public List<string> DeviceIds { get; set; }

    [JsonProperty(@"topics")] 
    public List<string> Topics { get; set; }
  }
}
