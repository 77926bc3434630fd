using System.IO;

//-----------------------------------------------------------------
// This script is only used for debugging purposes.
//-----------------------------------------------------------------
public static class FileLogger
{
    static string allText;
    public static void Log(string text)
    {
        // The whole log is kept in memory and the entire file is rewritten on each call, so each
        // call costs more as the log grows. The relative path depends on the current working
        // directory.
        allText += text + "\n";

        File.WriteAllText("TestLog.txt", allText);
    }
}
