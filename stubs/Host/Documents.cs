// Stand-in for the phone's documents folder: on Android, .NET's MyDocuments (Personal) folder is
// the app's own files folder, the one MAUI's FileSystem.AppDataDirectory names. On this machine
// .NET takes that folder from XDG_DOCUMENTS_DIR (else ~/Documents, and an empty path when it does
// not exist), so the host points it at the app's data folder of the run.
namespace FENVOVEL.Host;

public partial class AppHost
{
    private void InstallDocumentsFolder() => Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", AppDataDirectory);
}
