/*
 * Reads a file from the app package as text, blocking until the async read finishes.
 */
namespace FENVOVEL.Utils;

public static class ResourceLoader
{
    public static string? GetAsString(string fileName)
    {
        try
        {
            // Blocking on Result surfaces a failure, such as a missing file, as an exception. That
            // exception is swallowed here, giving null.
            return GetAsStringAsync(fileName).Result;
        }
        catch
        {
            // ignored
        }
        return null;
    }

    private static async Task<string> GetAsStringAsync(string fileName)
    {
        using var stream = await FileSystem.OpenAppPackageFileAsync(fileName);
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}
