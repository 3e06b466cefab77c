/*
 * Plays a garage camera clip on request through static state. The static Play only records the
 * clip, direction and flags. On the next frame, Update starts the clip through ActiveAnimation and
 * then polls each frame until that component disables itself. At that point it raises
 * PlayFinishNotify with the direction and stops polling.
 */
using UnityEngine;

public class GarageCameraAnim : MonoBehaviour
{
    public Animation cameraAnim;                                    //动画组件

    public delegate void PlayFinishHandler(AnimationOrTween.Direction dir);

    public static event PlayFinishHandler PlayFinishNotify;

    private static string clipName;                                 //动画剪辑名称
    private static bool isPlay;                                     //是否播放
    private static AnimationOrTween.Direction animDirection;        //播放方向
    private static bool isStop;                                     //是否停止
    private ActiveAnimation mActivieAnim;                           //活动动画

    void Start()
    {
        // Starts stopped so no clip plays until Play is called; a request made before Start still plays.
        isStop = !isPlay;
        if (!cameraAnim)
        {
            cameraAnim = animation;
        }
    }

    void Update()
    {
        if (isStop)
        {
            return;
        }
        if (isPlay)
        {
            // isPlay is cleared right after starting, so each Play call starts the clip once.
            ActiveAnimation.Play(cameraAnim, clipName, animDirection);
            isPlay = false;
            // Keeps the ActiveAnimation component so later frames can detect when it disables
            // itself at the end of playback.
            mActivieAnim = cameraAnim.GetComponent<ActiveAnimation>();
        }
        //动画播放完成，不为NULL
        if (mActivieAnim != null && !mActivieAnim.enabled)
        {
            if(PlayFinishNotify != null)
            {
                PlayFinishNotify(animDirection);
            }
            // Stopping here means the finish event fires only once per playback.
            isStop = true;
        }

    }

    /// <summary>
    /// A call made while a clip is still running overwrites the clip and direction, and restarts
    /// playback on the next Update.
    /// </summary>
    public static void Play(string clipName, AnimationOrTween.Direction dir)
    {
        GarageCameraAnim.clipName = clipName;
        GarageCameraAnim.isPlay = true;
        GarageCameraAnim.animDirection = dir;
        GarageCameraAnim.isStop = false;
    }
}
