/*
 * Downloads a URL with Unity's WWW inside a coroutine and writes the bytes to a cache file. The
 * file is named by the MD5 hex of the URL plus the URL's extension, under the temporary cache
 * path. It then hands the error, URL and path to a callback. A separate coroutine, started on a
 * given MonoBehaviour, totals the cache folder and deletes the oldest-written files until the
 * total is at most 50 MB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

internal class AdDownloader
{
    /// <summary>
    /// error is null on success; filePath stays null when the download itself failed, but may be
    /// set when writing failed.
    /// </summary>
    public delegate void DownloadedAction(String error, String fileUrl, String filePath);

    internal static IEnumerator StartDownload(String fileUrl, DownloadedAction callback)
    {
        using (WWW www = new WWW(fileUrl))
        {
            yield return www;

            String error = null;
            String filePath = null;
            byte[] file = null;
            if (!String.IsNullOrEmpty(www.error))
            {
                error = www.error;
            }
            else
            {
                try
                {
                    // File.Create does not create missing folders, so the cache folder must exist
                    // first.
                    AdDownloader.CreateCacheDirectory();

                    filePath = AdDownloader.GetCacheFullFilePath(fileUrl);
                    // www가 가지는 실제 파일 위치는 특정위치로 지정할 수 없기 때문에 따로 저장한다.
                    file = www.bytes;
                    using (FileStream fileStream = File.Create(filePath))
                    {
                        fileStream.Write(file, 0 , file.Length);
                    }
                }
                catch (Exception e)
                {
                    error = e.ToString();
                }

                // Logs even when writing threw, since the catch does not leave this branch.
                Logger.DebugLog("AdDownload", "Downloaded: " + filePath);
            }
            
            if (callback != null)
            {
                callback(error, fileUrl, filePath);
            }            
        }
    }

    /// <summary>
    /// Each byte becomes two hex digits, so 0x0a gives "0a"; the 16 MD5 bytes give 32 characters,
    /// leaving the final PadLeft with nothing to add.
    /// </summary>
    private static string GetFileNameHash(string fileUrl)
    {
        // Hash it
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        Byte[] fileUrlToBytes = encoding.GetBytes(fileUrl);
 
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        Byte[] hash = md5.ComputeHash(fileUrlToBytes);

        string res = "";
        for (int i = 0; i < hash.Length; ++i)
        {
            res += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }
        return res.PadLeft(32, '0');
    }

    private static string GetCachePath()
    {
        return Application.temporaryCachePath + "/cache/";
    }

    private static void CreateCacheDirectory()
    {
        string cachePath = GetCachePath();
        Directory.CreateDirectory(cachePath);
    }

    private static string GetCacheFullFilePath(string fileUrl)
    {
        string fileName = GetFileNameHash(fileUrl);
        string cachePath = GetCachePath();
        // Path.GetExtension keeps the dot, so ".../ad.mp4" maps to cache/<32 hex>.mp4, and a URL
        // without an extension gives a bare hash.
        string fullFilePath = cachePath + fileName + Path.GetExtension(fileUrl);
        return fullFilePath;
    }

    private static bool IsFileUrlCached(string fileUrl)
    {
        string fullFilePath = GetCacheFullFilePath(fileUrl);
        return File.Exists(fullFilePath);
    }

    /// <summary>
    /// The coroutine runs on the given script, so that script must be active.
    /// </summary>
    internal static void PruneCachedFiles(MonoBehaviour script, Action<string> callback)
    {
        script.StartCoroutine(PruneCachedFilesInternal(callback));
    }

    private static IEnumerator PruneCachedFilesInternal(Action<string> callback)
    {
        long cacheSize = 0L;
        // Check cached files in cache directory
        AdDownloader.CreateCacheDirectory();
        string cachePath = AdDownloader.GetCachePath();
        DirectoryInfo directoryInfo = new DirectoryInfo(cachePath);
        FileInfo[] fileInfos = directoryInfo.GetFiles();
        // Ascending LastWriteTime puts the oldest files first, which is the deletion order below.
        Array.Sort(fileInfos, (FileInfo f1, FileInfo f2) => {
            return f1.LastWriteTime.CompareTo(f2.LastWriteTime);
        });

        foreach (FileInfo f in fileInfos)
        {
            cacheSize += f.Length;
            Logger.DebugLog("Cached", f.FullName + ": " + f.Length + ", " + f.LastWriteTime);
        }

        // Delete oldest one if total cached size is greater than 50 mb.
        int deleted = 0;
        // 50 MB is 52,428,800 bytes; with three 20 MB files, only the oldest is deleted, leaving
        // 40 MB. The deleted bound stops the loop once every file is gone.
        while (cacheSize > 50 * 1024 * 1024 && deleted < fileInfos.Length)
        {
            Logger.DebugLog("Cached", "Deleting " + fileInfos[deleted].FullName);
            cacheSize -= fileInfos[deleted].Length;
            File.Delete(fileInfos[deleted].FullName);
            ++deleted;
        }

        if (callback != null)
        {
            // The callback always receives null.
            callback(null);
        }

        yield break;
    }
}
