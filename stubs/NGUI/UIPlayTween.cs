// Stand-in for NGUI 3's UIPlayTween: plays the tweens of a target object (this one when none is
// set) that belong to tweenGroup.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public bool includeChildren = false;
    public bool resetOnPlay = false;

    public void Play(bool forward)
    {
        GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; ++i)
        {
            UITweener tw = tweens[i];
            if (tw.tweenGroup == tweenGroup)
            {
                tw.Play(forward);
                if (resetOnPlay)
                {
                    tw.ResetToBeginning();
                }
            }
        }
    }
}
