/*
 * Scenery piece carrying a sceneStyle, which sets its objectType to Scene in init.
 */
using UnityEngine;

public class SceneObject : InfiniteObject {

    public SceneStyle sceneStyle;

    public override void init() {
        base.init();

        objectType = ObjectType.Scene;
    }
}
