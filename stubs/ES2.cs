// Stand-in for Easy Save 2: each key kept as text in a file of its own in one folder.
using System;
using System.IO;

public class ES2
{
    static public string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ES2");

    static string file(string identifier)
    {
        return Path.Combine(folder, identifier);
    }

    public static void Save<T>(T data, string identifier)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(file(identifier), Convert.ToString(data));
    }

    public static bool Exists(string identifier)
    {
        return File.Exists(file(identifier));
    }

    public static T Load<T>(string identifier)
    {
        return (T)Convert.ChangeType(File.ReadAllText(file(identifier)), typeof(T));
    }
}
