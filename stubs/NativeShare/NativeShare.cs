// Stand-in for the native share sheet plugin: prints what would be shared.
using System;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Console.WriteLine($"Share: {subject}: {body}");
    }
}
