// Stand-in for the ad SDK (Adunion4Unity, AdVedioCallBack): logs and toasts go to the log, and every video
// plays to its end. No ad is fetched or shown.
using System;
using UnityEngine;

public class Adunion4Unity
{
    public static readonly Adunion4Unity Instance = new Adunion4Unity();

    public void plusLog(string message) => Debug.Log(message);
    public void Toast(string message) => Debug.Log("Toast: " + message);

    public void ShowVideoAd(string placement)
    {
        Debug.Log("Video ad " + placement + " watched");
        AdVedioCallBack.Instance.VideoWatched = true;
    }
}

public class AdVedioCallBack
{
    public static readonly AdVedioCallBack Instance = new AdVedioCallBack();
    internal bool VideoWatched;

    /// <summary>
    /// A callback set while a watched video waits runs once, as the SDK's completion call would.
    /// </summary>
    public void SetCallback(Action callback)
    {
        if (VideoWatched)
        {
            VideoWatched = false;
            callback();
        }
    }
}
