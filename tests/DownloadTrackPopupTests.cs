/*
 * Tests the track download popup against temp-folder files addressed by file URIs. Every track is
 * copied into the persistent tracks folder and the success callback fires once. A missing file
 * ends in a closing alert. Cancel closes the popup without writing anything. RunWhileOpen pumps
 * engine frames with short sleeps so asynchronous reads can finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class DownloadTrackPopupTests : SceneTest
{
    private static TrackDescriptor Track(byte[] bytes)
    {
        string name = Guid.NewGuid() + ".trk";
        string path = Path.Combine(Path.GetTempPath(), name);
        // Null bytes leave the file unwritten, so the URL points at nothing and every fetch fails.
        // The GUID name keeps test files from colliding.
        if (bytes != null)
        {
            File.WriteAllBytes(path, bytes);
        }
        return new TrackDescriptor { name = name, url = new Uri(path).AbsoluteUri };
    }

    private static string Landed(TrackDescriptor track)
    {
        return Path.Combine(Application.persistentDataPath, "tracks", track.name);
    }

    /// <summary>
    /// The bar's value after each frame.
    /// </summary>
    private static List<float> RunWhileOpen(DownloadTrackPopup popup, float deltaTime)
    {
        Progressbar bar = GameObject.Find("progressbar").GetComponent<Progressbar>();
        List<float> values = new List<float>();
        // Unity's overloaded null check makes the loop stop once the popup is destroyed. The
        // 1000-frame limit keeps a stuck download from hanging the test.
        for (int i = 0; i < 1000 && popup != null; i++)
        {
            // Sleeping gives background reads real time to finish, while deltaTime only advances
            // game time.
            Thread.Sleep(5);
            Engine.Frame(deltaTime);
            values.Add(bar.value);
        }
        return values;
    }

    [Fact]
    public void DownloadsEveryTrackThenCloses()
    {
        TrackDescriptor first = Track(new byte[] { 1, 2, 3 });
        TrackDescriptor second = Track(new byte[] { 4, 5 });
        int successes = 0;
        DownloadTrackPopup popup = DownloadTrackPopup.Show(new TrackDescriptor[] { first, second }, () => successes++);
        List<float> values = RunWhileOpen(popup, 0.02f);

        Assert.Null(GameObject.Find("DownloadTrackPopup"));
        Assert.Equal(1, successes);
        // With two tracks, 0.5 appears once the first of the two has finished.
        Assert.Contains(0.5f, values);
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Landed(first)));
        Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(Landed(second)));
    }

    [Fact]
    public void TenFailuresCloseWithTheAlert()
    {
        int successes = 0;
        DownloadTrackPopup popup = DownloadTrackPopup.Show(new TrackDescriptor[] { Track(null) }, () => successes++);
        // Large frame steps advance game time quickly, so the repeated failures finish well within
        // the frame limit.
        RunWhileOpen(popup, 1.1f);

        Assert.Null(GameObject.Find("DownloadTrackPopup"));
        Assert.Equal(0, successes);
        Assert.Equal("下载地图失败", Text("text"));
    }

    [Fact]
    public void CancelClosesAndStartsNoDownload()
    {
        TrackDescriptor track = Track(new byte[] { 1 });
        bool cancelled = false;
        // No success callback is passed here, only the cancel callback.
        DownloadTrackPopup.Show(new TrackDescriptor[] { track }, null, () => cancelled = true);
        Tap("DownloadTrackPopup", "OnClickCancel");
        Frame();

        Assert.True(cancelled);
        Assert.Null(GameObject.Find("DownloadTrackPopup"));
        Assert.False(File.Exists(Landed(track)));
    }
}
