/*
 * Declares two public static version integers and two empty classes, one of which derives from the
 * Android designer Resource class.
 */
namespace WebServerBase;
public static class CVersionProgrammSchnittstelle
{
    public static int Versionsnummer = 14;
    public static int MindestVersionsnummer_Server_Support_SendFileContentBinary_FromClient = 13;
}

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
}

public class PlatformClass1
{
}
