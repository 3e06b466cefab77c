// Stand-in for NGUI 3's ActiveAnimation: plays a clip of an Animation and, once the Animation is
// no longer playing, disables itself and runs onFinished with ActiveAnimation.current set. The
// engine stand-in plays no animation, so a played clip is over at the next frame.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
    public static ActiveAnimation current;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    Animation mAnim;
    string mClip = "";

    public bool isPlaying
    {
        get
        {
            if (mAnim == null)
            {
                return false;
            }
            return string.IsNullOrEmpty(mClip) ? mAnim.isPlaying : mAnim.IsPlaying(mClip);
        }
    }

    void Update()
    {
        if (!isPlaying)
        {
            enabled = false;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(new List<EventDelegate>(onFinished));
                current = null;
            }
        }
    }

    void Play(string clipName, Direction playDirection)
    {
        mClip = clipName ?? "";
        if (string.IsNullOrEmpty(mClip))
        {
            mAnim.Play();
        }
        else
        {
            mAnim.Play(mClip);
        }
        enabled = true;
    }

    /// <summary>
    /// Plays the clip on the animation's object, through the ActiveAnimation there (added when
    /// missing). An inactive object plays nothing and gives null.
    /// </summary>
    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
    {
        if (!anim.gameObject.activeInHierarchy)
        {
            return null;
        }
        ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
        if (aa == null)
        {
            aa = anim.gameObject.AddComponent<ActiveAnimation>();
        }
        aa.mAnim = anim;
        aa.Play(clipName, playDirection);
        return aa;
    }

    public static ActiveAnimation Play(Animation anim, Direction playDirection)
    {
        return Play(anim, null, playDirection);
    }
}
