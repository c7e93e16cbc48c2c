// Stand-in for the audio controller plug-in: categories of named items. There is no sound device, so it keeps and logs what plays.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioSubItem
{
    public AudioClip Clip;
}

public class AudioItem
{
    public enum LoopMode { DoNotLoop, LoopSubitem }

    public string Name;
    public LoopMode Loop;
    public AudioSubItem[] subItems;
}

public class AudioCategory
{
    public string Name;
    public AudioItem[] AudioItems;
}

public static class AudioController
{
    static List<AudioCategory> mCategories = new List<AudioCategory>();
    static HashSet<string> mPlaying = new HashSet<string>();
    static string mMusic;

    public static AudioCategory GetCategory(string name)
    {
        AudioCategory category = mCategories.FirstOrDefault(c => c.Name == name);
        if (category == null)
        {
            category = new AudioCategory { Name = name };
            mCategories.Add(category);
        }
        return category;
    }

    public static void AddToCategory(AudioCategory category, AudioItem item) =>
        category.AudioItems = (category.AudioItems ?? new AudioItem[0]).Append(item).ToArray();

    public static void Play(string name)
    {
        if (mCategories.Any(c => c.AudioItems != null && c.AudioItems.Any(i => i.Name == name)))
        {
            mPlaying.Add(name);
            Debug.Log("Audio play " + name);
        }
        else
        {
            Debug.LogWarning("Audio item not found: " + name);
        }
    }

    public static void PlayMusic(string name)
    {
        mMusic = name;
        Play(name);
    }

    public static void Stop(string name)
    {
        if (mPlaying.Remove(name))
        {
            Debug.Log("Audio stop " + name);
        }
    }

    public static void StopMusic() => Stop(mMusic);

    public static void StopAll()
    {
        mPlaying.Clear();
        Debug.Log("Audio stop all");
    }
}
