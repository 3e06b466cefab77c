/*
 * Base behaviour for objects placed along the road. Awake caches the object's GameObject, its
 * Transform and the InfiniteObjectGenerator singleton, and the other methods work through those
 * cached references, so they should not run before Awake. getRoadPoint turns the local x position
 * into a lane index from the generator's road width. activate and deactivate either toggle the
 * object or destroy it, and subclasses override init to set their objectType.
 */
using UnityEngine;

public abstract class InfiniteObject : MonoBehaviour {
    //开始就把gameobject赋值到变量中
    //游戏物体类型
    [HideInInspector]
    public ObjectType objectType;
    //全局对应每种物体的位置
    public int localIndex;
    //无限物体的父物体
    private InfiniteObject infiniteObjectParent;

	protected GameObject thisGameObject;// 此物体
	protected Transform thisTransform;  // 此物体的transform
    protected InfiniteObjectGenerator infiniteObjectGenerator;

    public virtual void init() {
    }
	
	/// <summary>
	/// Captures the generator reference once; getRoadPoint reads roadWdith through it, so it uses
	/// whatever InfiniteObjectGenerator.instance held at this moment.
	/// </summary>
	public virtual void Awake () {
        thisGameObject = gameObject;
        thisTransform = transform;
        infiniteObjectGenerator = InfiniteObjectGenerator.instance;
    }

    //设置父对象
    public virtual void setParent(Transform parent) {
        thisTransform.parent = parent;

        setStartParent(parent);
    }

    //设置起始的父对象
    public void setStartParent(Transform parent) {
    }

    //设置无限物体的父对象
    public void setInfiniteObjectParent(InfiniteObject parentObject) {
        // Records the logical parent and also reparents the transform; a null parentObject throws
        // when getTransform is called on it.
        infiniteObjectParent = parentObject;
        thisTransform.parent = parentObject.getTransform();
    }

    //获取游戏物体
    public GameObject getGameObject() {
        return thisGameObject;
    }

    public Transform getTransform() {
        return thisTransform;
    }
    //获取无限物体所在的道路点
    public int getRoadPoint() {
        // Lanes -2..2 are centred on multiples of roadWdith, and each covers the half-open range
        // [k*w - w/2, k*w + w/2). With w = 4, x = 5 passes the k = 1 test (2 <= 5 < 6) and returns
        // 1.
        if (-2 * infiniteObjectGenerator.roadWdith - infiniteObjectGenerator.roadWdith / 2 <= thisTransform.localPosition.x &&
       thisTransform.localPosition.x < -2 * infiniteObjectGenerator.roadWdith + infiniteObjectGenerator.roadWdith / 2) {

            return -2;
        }
        if (-1 * infiniteObjectGenerator.roadWdith - infiniteObjectGenerator.roadWdith / 2 <= thisTransform.localPosition.x &&
            thisTransform.localPosition.x < -1 * infiniteObjectGenerator.roadWdith + infiniteObjectGenerator.roadWdith / 2) {

            return -1;
        }
        if (0 * infiniteObjectGenerator.roadWdith - infiniteObjectGenerator.roadWdith / 2 <= thisTransform.localPosition.x &&
            thisTransform.localPosition.x < 0 * infiniteObjectGenerator.roadWdith + infiniteObjectGenerator.roadWdith / 2) {

            return 0;
        }
        if (1 * infiniteObjectGenerator.roadWdith - infiniteObjectGenerator.roadWdith / 2 <= thisTransform.localPosition.x &&
            thisTransform.localPosition.x < 1 * infiniteObjectGenerator.roadWdith + infiniteObjectGenerator.roadWdith / 2) {

            return 1;
        }
        if (2 * infiniteObjectGenerator.roadWdith - infiniteObjectGenerator.roadWdith / 2 <= thisTransform.localPosition.x &&
            thisTransform.localPosition.x < 2 * infiniteObjectGenerator.roadWdith + infiniteObjectGenerator.roadWdith / 2) {

            return 2;
        }
        // Outside the five lanes the index falls back to truncated division: with w = 4, x = 13
        // gives 3.25, which is returned as 3.
        return (int)(thisTransform.localPosition.x / infiniteObjectGenerator.roadWdith);
    }

    //生命周期 激活物体
    public virtual void activate() {
        thisTransform.gameObject.SetActive(true);
    }

    //生命周期 关闭物体
    public virtual void deactivate() {
        deactivate(false);
    }

    //关闭物体 并判断 是否回收
    public virtual void deactivate(bool isDestory) {
        // true removes the GameObject for good; false only disables it, so activate can bring it
        // back.
        if (isDestory) {
            GameObject.Destroy(gameObject);
        } else {
            gameObject.SetActive(false);
        }
    }
}
