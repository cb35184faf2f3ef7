namespace BraroNix.Network
{
    /// <summary>
    /// Class to build and combine URL's
    /// </summary>
    public static class UrlBuilder
    {
        /// <summary>
        /// Combine args to create a valid url
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string Combine(params string[] args)
        {
            var url = args.Select(item => item?.Trim('/')).Where(item => !string.IsNullOrWhiteSpace(item));
            return string.Join("/", url);
        }
    }
}
