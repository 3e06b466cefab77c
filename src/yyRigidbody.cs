using UnityEngine;

public class yyRigidbody : MonoBehaviour {

    /// <summary>
    /// 车的速度，为车的前进方向矢量
    /// </summary>
    public Vector3 velocity;

    /// <summary>
    /// 上一帧此物体的速度
    /// </summary>
    public Vector3 lastVelocity;


    /// <summary>
    /// Default mass of 1 is used unless the owner sets another.
    /// </summary>
    public float mass = 1.0f;
}
