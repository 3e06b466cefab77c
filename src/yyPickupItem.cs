/*
 * A pickup object that, on its first trigger entry, spawns an effect, passes its buff list to the
 * buff manager and plays a sound, then optionally destroys itself. Awake spawns an optional road
 * object as a child. Update can slide the item forward along z at a fraction of the player's
 * forward speed. The picked flag blocks repeat pickups, and a lazily cached child Animation can be
 * restarted after a delay.
 */
using UnityEngine;

// 玩家在拾到道具时生效的物件
public class yyPickupItem : MonoBehaviour {
    // 记录最近一次播放拾取特效的时间
    static float lastEffectPlayTime = 0;

    public GameObject roadObjectPrefab;         // 道路物件的prefab, 玩此道具后会吧这个物件添加到path上去
    protected Transform mRoadObjectTransform;       // 添加到path上去的道路物件的transform

    public GameObject effectPrefabOnPickup;     // 玩家拾到道具时的effect 

    public AudioClip audioOnPickup;         // 玩家拾到道具时的声效
    public ESoundEffectType soundEffectOnPickup = ESoundEffectType.NONE;

    public bool destroyAfterPickup = true;      // 玩家拾到道具后是否应该销毁
    public bool moveWithPlayer;         // 这道具是否随玩家移动的道具

    public yyBuffItem[] buffsOnPickup;          // 玩家拾到后生效的增益或者减益, 可以为空

    public bool picked { get; private set; } // 已经被玩家拾取

    protected Transform mTransform;

    protected GameObject roadObjectInst; // 实例化出的道路物体

    // 当移动随玩家的物体的速度低于一定值时停止移动, 主要是为了让实现一个容易被赶上的道具
    const float moveWithPlayerMinSpeed = 15;
    const float moveWithPlayerSpeedRate = 0.35f; // 这个系数越大, 道具越快

    protected virtual void Awake()
    {
        picked = false;
        mTransform = transform;
        // Runs in Awake, so the road object exists before any Start.
        AttachRoadObject();
    }

    protected virtual void Start()
    {
    } 

    // 挂接道路物体
    [ContextMenu("Attatch Road Object")]
    protected virtual void AttachRoadObject()
    {
        if (roadObjectPrefab == null) return;

        roadObjectInst = yyTools.Instantiate(roadObjectPrefab, transform);
        mRoadObjectTransform = roadObjectInst.transform;
    }

    void ProcessMoveWithPlayer(float stepTime)
    {
        if (!moveWithPlayer) return;

        if (yyPlayerVehicle.instance == null)
            return;

        float playerSpeed = yyPlayerVehicle.instance.Velocity.z;
        // Below 15 the item stands still, so a slow player can catch up to it.
        if (playerSpeed < moveWithPlayerMinSpeed)
            return;

        if (mTransform.position.z > 300)
            return;



        // Example: a player z-speed of 40 times 0.35 times a 0.02 s frame gives a step of 0.28
        // along local z.
        float moveZ = playerSpeed * moveWithPlayerSpeedRate * stepTime;
        mTransform.localPosition += new Vector3(0, 0, moveZ);
    }

    protected virtual void Update()
    {
        if(moveWithPlayer)
            ProcessMoveWithPlayer(Time.deltaTime);
    }

    // 玩家拾到道具
    protected virtual void OnPickup()
    {
        PlayEffectOnPickup();
        AddBuffersOnPickup();
        PlaySoundOnPickup();
    }

    protected virtual void PlaySoundOnPickup()
    {
        if (soundEffectOnPickup != ESoundEffectType.NONE)
            yyAudioManager.PlaySoundEffect(soundEffectOnPickup, 1f); // 声效
    }

    protected virtual void PlayEffectOnPickup()
    {
        if (effectPrefabOnPickup == null)
            return;

        float now = Time.realtimeSinceStartup;

        lastEffectPlayTime = now;

        // This overload spawns the effect without a parent, so it outlives the item when the item
        // is destroyed.
        var effect = Instantiate(effectPrefabOnPickup, mTransform.position, mTransform.rotation) as GameObject;
        if (effect)
        {
            // 设置特效自动销毁
            yyAutoDestroy destroyer = effect.AddComponent<yyAutoDestroy>();
            destroyer.autoStart = true;
            destroyer.delay = 1f;
        }
    }

    // 玩家拾后获得的奖励或惩罚
    protected virtual void AddBuffersOnPickup()
    {
        AddBuffers(buffsOnPickup);
    }

    protected void AddBuffers(yyBuffItem[] items)
    {
        // A null array or a missing manager adds nothing. Null entries inside the array are still
        // passed to Add.
        if (items == null || yyBuffManager.instance == null) return;

        for (int i = 0, max = items.Length; i < max; ++i)
        {
            yyBuffManager.instance.Add(items[i]);
        }
    }

    protected void AddBuffer(yyBuffItem item)
    {
        if (yyBuffManager.instance == null) return;

        yyBuffManager.instance.Add(item);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (picked)
            return;

        // Set before OnPickup, so any later overlap is ignored, even from another collider. With
        // destroyAfterPickup off, the item stays but never fires again. Any collider triggers it,
        // since there is no tag check.
        picked = true;

        OnPickup();

        if (destroyAfterPickup)
            NGUITools.Destroy(gameObject);
    }

    private Animation mAnimInChildren;
    protected Animation animInChildren {
        get {
            // The result is cached after the first successful lookup. A null result is searched
            // again on each access.
            if (mAnimInChildren == null)
            {
                mAnimInChildren = GetComponentInChildren<Animation>();
            }

            return mAnimInChildren;
        }
    }

    // 延迟一段时间播放默认的动画
    public void DelayPlayAnim(float delayTime)
    {
        var animation = animInChildren;
        if (animation)
        {
            // Turning off auto-play and stopping first keeps the clip from running before the
            // delay. Invoke finds PlayAnim by name, so renaming that method breaks this call.
            animation.playAutomatically = false;
            if (animation.isPlaying)
                animation.Stop();

            Invoke("PlayAnim", delayTime);
        }
    }

    void PlayAnim()
    {
        var animation = animInChildren;
        if (animation)
        {
            // Play with no clip name plays the default clip.
            animation.Play();
        }
    }
}
