/*
 * Once at Start, turns both front wheels of the car model under this object by -20 degrees about
 * the Y axis.
 */
using UnityEngine;

/// <summary>
/// 
/// 车库车辆车轮旋转
/// 
/// </summary>

public class RoateCarWheels : MonoBehaviour {

    private Transform target;

    void Awake()
    {
        target = transform;
    }

	void Start () {
        if (!target)
        {
            return;
        }

        // Each wheel is found by its child path and rotated only if it was found.
        Transform right = target.FindChild("Car/RightfrontWheel");
        Transform left = target.FindChild("Car/LeftfrontWheel");

        if(right)
            right.Rotate(new Vector3(0f, -20, 0f));

        if (left)
            left.Rotate(new Vector3(0f, -20, 0f));
	}
}
