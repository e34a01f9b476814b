/*
 * Keeps a process-wide in-memory dictionary of objects and a file cache under the persistent data
 * folder. The dictionary is created on the first save and keeps the first value stored for each
 * key. The file helpers build paths through CacheFolder, which creates the cache folder and
 * subfolder as needed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CacheManager : MonoBehaviour
{
    private static Dictionary<string, object> cachedItems;

    public static object GetCachedItem(string key)
    {
        if (cachedItems == null)
        {
            return null;
        }

        if (cachedItems.ContainsKey(key))
        {
            return cachedItems[key];
        }

        return null;
    }

    public static void SaveItemToCache(string key, object value)
    {
        if (cachedItems == null)
        {
            cachedItems = new Dictionary<string, object>();
        }

        // Later saves for an existing key are ignored, so the first value wins and callers cannot
        // overwrite an entry.
        if (!cachedItems.ContainsKey(key))
        {
            cachedItems.Add(key, value);
        }
    }

    public static byte[] GetCachedItemFromFile(string directory, string fileName)
    {
        fileName = CacheFolder(directory) + Path.DirectorySeparatorChar + fileName;
        byte[] contents = null;
        if (File.Exists(fileName))
        {
            contents = File.ReadAllBytes(fileName);
        }
        return contents;
    }

    /// <summary>
    /// Takes fileName before directory, the reverse of GetCachedItemFromFile; WriteAllBytes
    /// replaces any existing file.
    /// </summary>
    public static void SaveCachedItemToFile(string fileName, string directory, byte[] fileData)
    {
        string path = CacheFolder(directory) + Path.DirectorySeparatorChar + fileName;
        File.WriteAllBytes(path, fileData);
    }

    public static string CacheFolder(string subDirectory)
    {
        string folder = Application.persistentDataPath + Path.DirectorySeparatorChar + "cache";
        if(!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }

        if(subDirectory.Length > 0)
        {
            folder = folder + Path.DirectorySeparatorChar + subDirectory;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        return folder;
    }
}
