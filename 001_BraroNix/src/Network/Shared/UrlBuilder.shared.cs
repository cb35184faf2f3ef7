/*
 * Trims slashes from both ends of each part, drops null or blank parts and joins the rest with
 * "/". For example, "a/", null and "/b" give "a/b".
 */
using System.Collections.Generic;
using System.Linq;

namespace BraroNix.Network.Shared
{
  public static class UrlBuilder
  {
    public static string Combine(params string[] args)
    {
      IEnumerable<string> filtered = args
        .Select(item => item?.Trim('/'))
        .Where(item => !string.IsNullOrWhiteSpace(item));
  
      return string.Join("/", filtered);
    }
  }
}
