/*
 * Watches an Animation each frame and, once it (or one named clip) is no longer playing, destroys
 * or deactivates a chosen GameObject. Start fills any unset reference with this GameObject's own
 * Animation or with the GameObject itself.
 */
using UnityEngine;

public class AnimationStopDeactive : MonoBehaviour
{
    public Animation targetAnim;
    public GameObject destoryObject;
    /// <summary>
    /// none: 整个动画
    /// others: 指定具体的动画clip
    /// </summary>
    public string clipName;
    /// <summary>
    /// 销毁的还是激活
    /// </summary>
    public bool isDestory;
    void Start()
    {
        if (targetAnim == null)
        {
            targetAnim = gameObject.animation;
        }
        if (destoryObject == null)
        {
            destoryObject = gameObject;
        }
    }
    void Update()
    {
        bool isPlaying = false;
        // An empty or null clipName checks every clip on the Animation, while a name checks only
        // that clip.
        if (string.IsNullOrEmpty(clipName))
        {
            isPlaying = targetAnim.isPlaying;
        }
        else
        {
            isPlaying = targetAnim.IsPlaying(clipName);
        }
        if (!isPlaying)
        {
            if (isDestory)
            {
                Destroy(destoryObject);
            }
            else
            {
                destoryObject.SetActive(false);
            }
        }
    }
}
