/*
 * NPC traffic car that reacts to contact with the player car and to active power-ups.
 * OnTriggerReceiver and OnTriggerExitReceiver filter trigger messages by layer and power-up state,
 * and either start a collision motion, arm near-miss ("thrill") tracking or start a destruction
 * animation. FixedUpdate advances the chosen collision motion, destroys the car when BigBoost or
 * Shock reaches it, and removes the GameObject once the destruction animation stops. Update
 * reports near misses to ThrillOverInfo.
 */
using UnityEngine;

public class NpcCarObject : CollidableObject {

    public Vector3 centerOffset;
    public float moveSpeed;
    public float strength;
    private Vector3 movePosition;

    //碰撞
    private float costCollideTime;
    /// <summary>
    /// playedTime drives the shake, which lasts playTotalTime; costCollideTime drives the slide and
    /// ends the whole collision once it reaches collideTime.
    /// </summary>
    private float playedTime;
    public float collideTime = 1.2f;
    public float playTotalTime = 0.6f;
    private bool toRight;

    //左右移动视图
    public AnimationCurve collidAnimShake;
    /// <summary>
    /// collidAnimShake feeds the yaw, and collidAngleCurve feeds the pitch and roll, of the
    /// rear-hit shake; both are scaled by shakeAngle.
    /// </summary>
    public AnimationCurve collidAngleCurve;
    public float shakeAngle;

    //向前移动视图
    public float collidMoveDistance = 1;
    public AnimationCurve collidMoveCurve;

    public GameObject destoryAnimationObject;
    private PowerUpManager powerUpManager;
    private StaticData staticData;

    private UIAudioManager audioManager;
    private UISoundConfig audioStaticData;

    /// <summary>
    /// Set whenever a destruction animation starts; FixedUpdate destroys the GameObject once that
    /// animation is no longer playing.
    /// </summary>
    [HideInInspector]
    public bool hasPowerUp = false;  //是否是大喇叭状态下发生的碰撞

    /// <summary>
    /// Near-miss tracking flag; thirllVection holds the player car's world position at the moment
    /// tracking was armed.
    /// </summary>
    private bool isThirll = false;
    private Vector3 thirllVection;

    public override void init() {
        base.init();
    }

    public override void Awake() {
        base.Awake();
        isColliding = false;
    }
    void Start() {
        powerUpManager = PowerUpManager.instance;
        staticData = StaticData.instance;

        audioManager = UIAudioManager.instance;
    }

	// Update is called once per frame
    void Update()
    {
        if (ThrillOverInfo.IsThirlling())
        {
            RaceDebug.Log("惊险超车," + ThrillOverInfo.thrillingTimes);
            ThrillOverInfo.Refresh(false);
            
        }

        if (isThirll)
        {
            // The near miss counts once the player is still within 5 units along z of the saved
            // point but has moved more than 1 unit sideways. For example, saved (0,0,100) and
            // current (1.5,0,103) give dz 3 and dx 1.5, so it counts, and clearing the flag keeps
            // it to one count.
            if (Mathf.Abs(thirllVection.z - staticData.carObject.transform.position.z) < 5)
            {
                if (Mathf.Abs(thirllVection.x - staticData.carObject.transform.position.x) > 1)
                {

                    ThrillOverInfo.Refresh(true);
                    isThirll = false;
                }
            }
        }
    }

    void FixedUpdate() {
        if (isColliding) {
            if (collideDirection == CollideDirection.Left) {
                CalcCollideLeft();
            } else if (collideDirection == CollideDirection.Right) {
                CalcCollideRight();
            } else if (collideDirection == CollideDirection.After) {
                CalcCollideAfter();
            }
        }

        if (hasPowerUp && !destoryAnimationObject.animation.isPlaying) {
            Destroy(gameObject);
            return;
        }

        //开启大喇叭的状态下 碰撞之后发生
        if (powerUpManager.hasPowerUp(PowerType.BigBoost)) {
            // BigBoost uses world positions: an NPC less than 10 units ahead along z (any distance
            // behind also passes) and within 5 units in x is marked for destruction.
            float colliderZ = gameObject.transform.position.z - staticData.carObject.transform.position.z;
            float colliderX = gameObject.transform.position.x - staticData.carObject.transform.position.x;

            if (colliderZ < 10 && -5 <= colliderX && colliderX <= 5) {
                hasPowerUp = true;
                ActiveAnimation.Play(destoryAnimationObject.animation, string.Empty, AnimationOrTween.Direction.Forward);
            }
        }


        //激活道具
        if (powerUpManager.hasPowerUp(PowerType.Shock)) {
            // Shock uses local positions and a wider window of 20 ahead and 10 sideways; the
            // animation side follows which side of centre the NPC is on.
            float colliderZ = gameObject.transform.localPosition.z - staticData.carObject.transform.localPosition.z;
            float colliderX = gameObject.transform.localPosition.x - staticData.carObject.transform.localPosition.x;
            if (colliderZ < 20 && Mathf.Abs(colliderX) <= 10) {
                hasPowerUp = true;
                if(transform.localPosition.x<0)
                {
                    ActiveAnimation.Play(destoryAnimationObject.animation, "DestroyLeft_02", AnimationOrTween.Direction.Forward);
                }
                else
                {
                    ActiveAnimation.Play(destoryAnimationObject.animation, "DestroyRight_02", AnimationOrTween.Direction.Forward);
                }
            }
        }
    }

    //刚从NPC碰撞中摆脱
    public void OnTriggerExitReceiver(Collider other) {
        // Only exits from the player's collision layer count; with Stealth active, having passed
        // through the NPC is reported as a near miss.
        if (other.gameObject.layer != LayerMask.NameToLayer("UserCarColl")) {
            return;
        }

        if (powerUpManager.hasPowerUp(PowerType.Stealth)) {
            ThrillOverInfo.Refresh(true);
            RaceDebug.Log("含有隐身道具，且穿过NPC");
        }
    }

    //碰撞发生
    public void OnTriggerReceiver(object[] obj) {
        // obj is expected as [CollideDirection as int, Vector3 direction, Collider]; any other
        // layout throws on these casts.
        Collider other = (Collider)obj[2];
        if (other.gameObject.layer == LayerMask.NameToLayer("NpcCar")) {
            return;
        }
        // While BigBoost, Shock or Stealth is active, contact never becomes a collision here.
        if (powerUpManager.hasPowerUp(PowerType.BigBoost) || powerUpManager.hasPowerUp(PowerType.Shock) || powerUpManager.hasPowerUp(PowerType.Stealth)) {
            return;
        }

        // Contact with the player's thrill layer only arms near-miss tracking, and it returns
        // before any collision handling.
        if (other.gameObject.layer==LayerMask.NameToLayer("UserCarThrill"))
        {
            isThirll = true;
            thirllVection = staticData.carObject.transform.position;
            
            return;
        }
        // A shield absorbs the hit: the NPC is destroyed and the shield's duration drops to 0.
        if (powerUpManager.hasPowerUp(PowerType.Shield)) {
            hasPowerUp = true;
            ActiveAnimation.Play(destoryAnimationObject.animation, "DestroyLeft_02", AnimationOrTween.Direction.Forward);
            powerUpManager.getPowerUp(PowerType.Shield).durationTime = 0;  //将护盾的持续时间调整为0
            return;
        }
        collideDirection = (CollideDirection)((int)obj[0]);
        Vector3 direction = (Vector3)obj[1];

        if (powerUpManager && powerUpManager.hasPowerUp(PowerType.BigBoost)) {
            return;
        }


        isColliding = true;
        costCollideTime = 0;
        playedTime = 0;

        GameManager.instance.npcCarCollision(this, direction);
        if (collideDirection == CollideDirection.Right) {
            startCollidRight();
        } else if (collideDirection == CollideDirection.Left) {
            startCollidLeft();
        } else if (collideDirection == CollideDirection.After) {
            startCollideAfter();
            // A real hit from the player's collision layer cancels any pending near miss, so it is
            // not counted as a thrill.
            if(other.gameObject.layer==LayerMask.NameToLayer("UserCarColl"))
            {
                isThirll = false;
            }
        }
    }

    public void startCollidLeft() {
        collideDirection = CollideDirection.Left;
    }

    public void startCollidRight() {
        collideDirection = CollideDirection.Right;
    }
    public void startCollideAfter() {
        collideDirection = CollideDirection.After;
        //如果动量大于等于1就直接销毁
        if (AngryInfo.curAngryNum >= 1) {
            hasPowerUp = true;
            ActiveAnimation.Play(destoryAnimationObject.animation, "DestroyLeft_02", AnimationOrTween.Direction.Forward);
            return;
        }

        // Edge lanes push inward and middle lanes pick a side at random. The target is one road
        // width sideways and 20 * collidMoveDistance ahead: with roadWdith 4 and x = -8, it is x
        // -4, 20 units forward. In edge lanes toRight keeps its previous value, which sets the
        // shake direction.
        if (getRoadPoint() == -2) {
            movePosition = thisTransform.position + new Vector3(infiniteObjectGenerator.roadWdith, 0, 20 * collidMoveDistance);
        } else if (getRoadPoint() == 2) {
            movePosition = thisTransform.position + new Vector3(-infiniteObjectGenerator.roadWdith, 0, 20 * collidMoveDistance);
        } else {
            toRight = RandomHelper.RandomBool();
            movePosition = thisTransform.position + new Vector3((toRight ? 1 : -1) * infiniteObjectGenerator.roadWdith, 0, 20 * collidMoveDistance);
        }
    }

    //计算向左
    public void CalcCollideLeft() {
        //已到达右路的时候 销毁对象
        if (getRoadPoint() == 2) {
            // Until the car's lane reads 2, this does nothing each step. When it does, the car is
            // destroyed, near-miss tracking is rearmed with the player's current position, and the
            // collision ends.
            hasPowerUp = true;
            ActiveAnimation.Play(destoryAnimationObject.animation, "DestroyRight_02", AnimationOrTween.Direction.Forward);
            isThirll = true;
            thirllVection = staticData.carObject.transform.position;
            isColliding = false;
            return;
        }
    }

    //计算向右
    public void CalcCollideRight() {
        //已到达左路的时候 销毁对象
        if (getRoadPoint() == -2) {
            hasPowerUp = true;
            ActiveAnimation.Play(destoryAnimationObject.animation, "DestroyLeft_02", AnimationOrTween.Direction.Forward);
            isThirll = true;
            thirllVection = staticData.carObject.transform.position;
            isColliding = false;
            return;
        }
    }

    public void CalcCollideAfter() {
        //清空碰撞时间
        if (costCollideTime >= collideTime) {
            isColliding = false;
            return;

        }
        // percent only advances while playedTime <= playTotalTime, so once the shake ends it stays
        // just above 1 and collidMoveCurve is sampled at that fixed point. With fixedDeltaTime
        // 0.02 and the 0.6 s default, the shake lasts about 30 steps.
        float percent = playedTime / playTotalTime;
        if (playedTime <= playTotalTime) {
            float tempY = collidAnimShake.Evaluate(percent);

            //上下摆动
            float tempZ = collidAngleCurve.Evaluate(percent);


            Vector3 savedPosition = transform.position;
            if (toRight) {
                transform.localRotation = Quaternion.Euler(tempZ * shakeAngle, tempY * shakeAngle, tempZ * -shakeAngle);
            } else {
                transform.localRotation = Quaternion.Euler(tempZ * -shakeAngle, tempY * shakeAngle, tempZ * shakeAngle);
            }
            transform.localPosition = savedPosition;
            playedTime += Time.fixedDeltaTime;
        }

        float tempX = collidMoveCurve.Evaluate(percent);

        Vector3 position = thisTransform.position;
        // costCollideTime, shaped by the curve, is the lerp factor towards the target, so with the
        // defaults the slide keeps moving for 1.2 s.
        Vector3 lerpPosition = VectorHelper.Vector3Lerp(position, movePosition, costCollideTime * tempX);
        thisTransform.position = lerpPosition;

        // Because the timer advances after the lerp, the first step uses factor 0 and does not
        // move the car.
        costCollideTime += Time.fixedDeltaTime;
    }
}
