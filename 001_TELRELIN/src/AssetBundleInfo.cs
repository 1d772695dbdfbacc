/*
 * Holds one asset bundle entry: a version, file name, size and MD5 string, plus an optional WWW
 * handle. Parse builds an entry from already split fields. ToString writes the same four fields
 * tab-separated in the same order, so a ToString line split on tabs parses back. Link is not
 * written.
 */
using System;
using UnityEngine;
using TELRELIN.Utils;

// AssetBundleInfo Structure
public class AssetBundleInfo
{
    public AssetBundleInfo()
    {
    }

    string version;
    /// <summary>
    /// Setting either Version or VersionNum rewrites both backing fields, so the two always
    /// describe the same version.
    /// </summary>
    public string Version 
    {
        get 
        {
            return version;
        }
        set 
        {
            version         = value;
            // Strips the dots and parses the rest, so "1.2.3.4.5" becomes 12345; a null value or
            // any non-digit character left over makes this throw.
            versionnum      = int.Parse(value.Replace(".", String.Empty));
        }
    }
    
    int versionnum;
    public int VersionNum 
    {
        get 
        {
            return versionnum;
        }
        set 
        {
            versionnum      = value;
            // Rebuilds the dotted form one decimal digit per group: 12345 gives 1, then 2345/1000
            // = 2, 345/100 = 3, 45/10 = 4 and 45%10 = 5, which is "1.2.3.4.5". Any digits above
            // the last four all land in the first group.
            version         = (versionnum / 10000) + ".";
            long Temp       = versionnum % 10000;
            version        += (Temp / 1000) + ".";
            Temp            = versionnum % 1000;
            version        += (Temp / 100) + ".";
            Temp            = versionnum % 100;
            version        += (Temp / 10) + ".";
            version        += (Temp % 10);
        }
    }

    string filename;
    public string Filename 
    {
        get 
        {
            return filename;
        }
        set 
        {
            filename = value;
        }
    }
    int size;
    public int Size 
    {
        get 
        {
            return size;
        }
        set 
        {
            size = value;
        }
    }
    string md5;
    public string Md5 
    {
        get 
        {
            return md5;
        }
        set 
        {
            md5 = value;
        }
    }
    WWW link;
    public WWW Link 
    {
        get 
        {
            return link;
        }
        set 
        {
            link = value;
        }
    }

    public override string ToString ()
    {
        return String.Format("{0}\t{1}\t{2}\t{3}",
            version, filename, size, md5);
    }

    static public AssetBundleInfo Parse(string[] subs)
    {
        // Rows with fewer than four fields, or whose first field starts with "//", give null
        // rather than an entry; a non-numeric size field makes int.Parse throw.
        if (subs.Length < 4 ||
            subs[0].StartsWith("//"))
        {
            return null;
        }
        return new AssetBundleInfo()
        {
            Version = subs[0],
            Filename = subs[1],
            Size = int.Parse(subs[2]),
            Md5 = subs[3],
        };
    }
}
