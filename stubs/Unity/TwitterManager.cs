// Stand-in for the social SDK: a post is logged, not sent, and reported as a success.
using System;
using UnityEngine;

public class TwitterManager
{
    public static TwitterManager Instance { get; } = new TwitterManager();

    public event Action OnTwitterPostSuccess;

    public void OnTwitterScreenShotPosting(string message, Texture2D image)
    {
        Debug.Log("Twitter post: " + message + " (" + image + ")");
        OnTwitterPostSuccess?.Invoke();
    }
}
