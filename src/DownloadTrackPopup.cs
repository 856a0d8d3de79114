/*
 * Shows a popup that downloads a list of tracks one at a time with a progress bar. Update starts
 * each download, advances to the next track on success, waits one second before retrying after an
 * error, and closes the popup with an alert once enough errors have built up. When every track has
 * finished, it closes the popup and calls onSuccess. Cancelling clears the downloader, which stops
 * Update from doing any more work.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DownloadTrackPopup : Popup
{
    /// <summary>
    /// Errors are never reset, so this limits the total number of failures across the whole list,
    /// not failures in a row.
    /// </summary>
    private const int errorsUntilPopup = 10;

    public Action onClickCancel;
    public Action onSuccess;

    [SerializeField]
    private Progressbar progressbar;

    private TrackDescriptor[] trackDescriptors;
    private int downloadIndex;
    private List<TrackDescriptor> finishedTracks = new List<TrackDescriptor>();
    private bool downloading;
    private float waitTime;
    private int errors;

    TrackDownloader downloader = new TrackDownloader();

    /// <summary>
    /// The callbacks and descriptors are set before Push, so they are in place before the first
    /// Update runs.
    /// </summary>
    public static DownloadTrackPopup Show(TrackDescriptor[] trackDescriptors, Action onSuccess = null, Action onClickCancel = null)
    {
        var popup = MonoSingleton<PopupSystem>.instance.CreatePopup<DownloadTrackPopup>("DownloadTrackPopup");
        popup.onClickCancel = onClickCancel;
        popup.onSuccess = onSuccess;
        popup.trackDescriptors = trackDescriptors;
        MonoSingleton<PopupSystem>.instance.Push(popup);

        return popup;
    }

    private void OnClickCancel()
    {
        // Setting downloader to null makes Update return early, so the download stops being
        // polled.
        DoBack();
        downloader = null;

        if(onClickCancel != null)
        {
            onClickCancel();
        }
    }

    protected override void Update()
    {
        if(downloader == null)
        {
            return;
        }

        // waitTime starts at 0 and must drop below 0, so the first download begins on the second
        // frame. With an empty array no download starts and onSuccess is never called.
        if(!downloading && downloadIndex < trackDescriptors.Length && waitTime < 0)
        {
            downloading = true;
            downloader.DownloadTrack(trackDescriptors[downloadIndex], () => {
                finishedTracks.Add(trackDescriptors[downloadIndex]);
                downloadIndex++;
                downloading = false;
                if(downloadIndex >= trackDescriptors.Length)
                {
                    // No more tracks to download success
                    DoBack();

                    if(onSuccess != null)
                    {
                        onSuccess();
                    }
                }
            }, msg => {
                Debug.LogError(msg);
                downloading = false;
                // A failed track keeps its index, so after this one-second delay the same track is
                // tried again.
                waitTime = 1f;
                errors++;
                if(errors >= errorsUntilPopup)
                {
                    DoBack();
                    Alert.Show("下载地图失败", Alert.Type.Ok, null);
                }
            });
        }
        else
        {
            waitTime -= Time.deltaTime;
        }

        downloader.Poll();

        // For example, with 4 tracks, 1 finished and the current one at 50%, the bar shows 0.25 +
        // 0.125 = 0.375.
        progressbar.value = ((float)finishedTracks.Count / trackDescriptors.Length) + (downloader.progress / trackDescriptors.Length);
    }
}
