using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Downloads one track at a time into persistentDataPath/tracks/.
/// </summary>
public class TrackDownloader
{
    private WWW www;
    private TrackDescriptor track;
    private Action onSuccess;
    private Action<string> onError;

    /// <summary>
    /// The current download's share done, 0 when none.
    /// </summary>
    public float progress
    {
        get { return www != null ? www.progress : 0f; }
    }

    public void DownloadTrack(TrackDescriptor track, Action onSuccess, Action<string> onError)
    {
        this.track = track;
        this.onSuccess = onSuccess;
        this.onError = onError;
        www = new WWW(track.url);
    }

    /// <summary>
    /// Once the download is done, saves the track and calls onSuccess, or calls onError.
    /// </summary>
    public void Poll()
    {
        if (www == null || !www.isDone)
        {
            return;
        }
        WWW done = www;
        www = null;
        if (done.error != null)
        {
            onError(done.error);
            return;
        }
        string folder = Path.Combine(Application.persistentDataPath, "tracks");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, track.name), done.bytes);
        onSuccess();
    }
}
