/*
 * Road obstacle that only sets its objectType to Obstacle in init.
 */
using UnityEngine;

public class ObstacleObject : InfiniteObject {

    public Vector3 centerOffset;

    public override void init() {
        base.init();

        objectType = ObjectType.Obstacle;
    }
}
