/*
 * Forwards trigger entries on a child box collider to the yyPlayerVehicle found among its parents,
 * passing along which collider was hit so the vehicle can tell child hits apart. Both references
 * are looked up once in Start, and hits are dropped when no parent vehicle was found.
 */
using UnityEngine;

/// <summary>
/// 解决碰撞响应不准的问题，做了一个子碰撞器挂在这个脚本上，发送碰撞消息给父对象
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class yyPlayerVehicleChildTrigger : MonoBehaviour {
    private yyPlayerVehicle mPlayerVehicle;
    private BoxCollider mCollider;

    private void Start() {
        mPlayerVehicle = GetComponentInParent<yyPlayerVehicle>();
        if (mPlayerVehicle == null) {
            RaceDebug.LogError("yyPlayerVehicleChildTrigger::Start: Can not found yyPlayerVehicle in parent");
        }

        mCollider = GetComponent<BoxCollider>();
        if (mCollider == null) {
            RaceDebug.LogError("yyPlayerVehicleChildTrigger::Start: Can not found BoxCollider");
        }

    }

    private void OnTriggerEnter(Collider other) {
        if (mPlayerVehicle != null) {
            mPlayerVehicle.OnTriggerEnterOfChildCollider(mCollider, other);
        }
    }

}
