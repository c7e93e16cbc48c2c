// Stand-in for the UI plug-in: labels, inputs, the alpha tween (kept, not drawn) and the localization table.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : Component
{
    public string text { get; set; } = string.Empty;
}

public class UIInput : Component
{
    public string value { get; set; } = string.Empty;

    public void RemoveFocus()
    {
    }
}

public class TweenAlpha : Component
{
    public float from, to, duration;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.to;
        tween.to = alpha;
        tween.duration = duration;
        return tween;
    }
}

public static class Localization
{
    static string[][] mRows;

    public static string language { get; set; } = "TW";

    public static string Get(string key)
    {
        mRows = mRows ?? ((TextAsset)Resources.Load("Localization")).text.Split('\n').Select(l => l.TrimEnd('\r').Split(',')).ToArray();
        int column = Array.IndexOf(mRows[0], language);
        string[] row = mRows.FirstOrDefault(r => r[0] == key);
        return row != null && column > 0 && column < row.Length ? row[column] : key;
    }
}
