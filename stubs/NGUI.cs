// Stand-in for the NGUI widgets and tweens, which draw nothing here: only the members this project
// calls. No frames run, so PlayForward ends a tween at once and calls its finished callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color;
    public int width;
    public int height;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITweener : MonoBehaviour
{
    private List<Action> onFinished = new List<Action>();

    public void ResetToBeginning()
    {
    }

    public void PlayForward()
    {
        foreach (var callback in onFinished.ToArray()) callback();
    }

    public void AddOnFinished(Action callback)
    {
        onFinished.Add(callback);
    }
}

public class TweenPosition : UITweener
{
}

public class TweenAlpha : UITweener
{
}

public class TweenRotation : UITweener
{
}
