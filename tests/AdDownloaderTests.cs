using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class AdDownloaderTests : SceneTest
{
    private static readonly string cachePath = Application.temporaryCachePath + "/cache/";

    public AdDownloaderTests()
    {
        ClearCache();
    }

    public override void Dispose()
    {
        ClearCache();
        base.Dispose();
    }

    private static void ClearCache()
    {
        if (Directory.Exists(cachePath)) { Directory.Delete(cachePath, true); }
    }

    private static string CachedPath(string _url, string _extension)
    {
        return cachePath + Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(_url))) + _extension;
    }

    private void Download(string _url, out string _error, out string _filePath)
    {
        string error = "unset";
        string filePath = "unset";
        events.StartCoroutine(AdDownloader.StartDownload(_url, (string e, string url, string path) => { error = e; filePath = path; }));
        _error = error;
        _filePath = filePath;
    }

    [Fact]
    public void DownloadCachesTheBytesUnderTheUrlsMd5()
    {
        // A URL whose hash holds a byte under 0x10, which must still give two hex digits.
        string source;
        string url;
        int attempt = 0;
        do
        {
            source = Path.Combine(Path.GetTempPath(), "ad-" + attempt++ + ".mp4");
            url = new Uri(source).AbsoluteUri;
        }
        while (Array.TrueForAll(MD5.HashData(Encoding.UTF8.GetBytes(url)), (byte b) => b >= 0x10));
        File.WriteAllBytes(source, new byte[] { 1, 2, 3, 10 });

        Download(url, out string error, out string filePath);
        File.Delete(source);

        Assert.Null(error);
        Assert.Equal(CachedPath(url, ".mp4"), filePath);
        Assert.Equal(new byte[] { 1, 2, 3, 10 }, File.ReadAllBytes(filePath));
    }

    [Fact]
    public void DownloadOfAMissingFileGivesTheErrorAndWritesNothing()
    {
        string url = new Uri(Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid() + ".png")).AbsoluteUri;

        Download(url, out string error, out string filePath);

        Assert.False(string.IsNullOrEmpty(error));
        Assert.Null(filePath);
        Assert.False(File.Exists(CachedPath(url, ".png")));
    }

    private string[] CacheFiles(params int[] _megabytes)
    {
        Directory.CreateDirectory(cachePath);
        string[] paths = new string[_megabytes.Length];
        for (int i = 0; i < paths.Length; i++)
        {
            paths[i] = cachePath + "file" + i;
            using (FileStream stream = File.Create(paths[i]))
            {
                stream.SetLength(_megabytes[i] * 1024L * 1024L);
            }
            File.SetLastWriteTime(paths[i], DateTime.Now.AddHours(i - paths.Length));
        }
        return paths;
    }

    private string Prune()
    {
        string result = "unset";
        AdDownloader.PruneCachedFiles(events, (string error) => { result = error; });
        return result;
    }

    [Fact]
    public void PruneAboveFiftyMegabytesDeletesTheOldestFirst()
    {
        // The last file is made the oldest, so age order is not name order.
        string[] paths = CacheFiles(20, 20, 20);
        File.SetLastWriteTime(paths[2], DateTime.Now.AddHours(-5));

        Assert.Null(Prune());
        Assert.True(File.Exists(paths[0]));
        Assert.True(File.Exists(paths[1]));
        Assert.False(File.Exists(paths[2]));
    }

    [Fact]
    public void PruneAtOrBelowFiftyMegabytesDeletesNothing()
    {
        // On a first run no download has made the cache folder yet.
        Assert.Null(Prune());

        string[] paths = CacheFiles(20, 30);

        Assert.Null(Prune());
        Assert.True(File.Exists(paths[0]));
        Assert.True(File.Exists(paths[1]));
    }
}
