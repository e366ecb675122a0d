/*
 * Builds the sounds and speech folder paths as subfolders of a program folder inside the directory
 * named by the APPDATA environment variable.
 */
using System;
using System.IO;

public class AppPaths
{
    public static string GetSoundsPath() 
    {
        return GetHomeDir() + Path.DirectorySeparatorChar + "sounds";
    }
    
    public static string GetSpeechPath() 
    {
        return GetHomeDir() + Path.DirectorySeparatorChar + "speech";
    }

    private static string GetHomeDir()
    {
        string appPath = Environment.GetEnvironmentVariable("APPDATA");
        return appPath + Path.DirectorySeparatorChar + "ZikornShpilBlind";
    }
}
