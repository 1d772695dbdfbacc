/*
 * Builds paths under the app's persistent storage and creates missing folders there.
 */
using System.IO;
using UnityEngine;

namespace TELRELIN.Utils
{
    public class AssetBundleJunction
    {
        static public string ReadBase
        {
            get
            {
                // Uses a file URL for reading, while WriteBase is the plain path for file IO.
                return "file:///" + UnityEngine.Application.persistentDataPath + "/";
            }
        }
        static public string WriteBase
        {
            get
            {
                return UnityEngine.Application.persistentDataPath + "/";
            }
        }

        static public void MakeDirectories(string path)
        {
            string dirpath = Path.GetDirectoryName(path);
            // Recursing first creates each missing ancestor from the top down before the leaf
            // directory.
            while (!Directory.Exists(dirpath))
            {
                MakeDirectories(dirpath);
                Directory.CreateDirectory(dirpath);
            }
        }
    }
}
