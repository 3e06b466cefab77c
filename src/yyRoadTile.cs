/*
 * Caches the tile's own transform once, exposing it as both the item parent and the road parent,
 * and holds the tile's stage bookkeeping. Update sets arrived the first time the tile's local z
 * position reaches zero or below.
 */
using UnityEngine;

public class yyRoadTile : MonoBehaviour
{
    private bool inited = false;

    public int stage { get; set; }
    public int tileCountOfStage { get; set; }
    public int tileIndexInStage { get; set; }

    public int startDistanceOfTile { get; set; }

    private bool arrived = false;

    public Transform itemParentTransform
    {
        get { return mTransform; }
    }

    public Transform roadParentTransform
    {
        get { return mTransform; }
    }

    public Transform mTransform { get; private set; }

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Awake calls this, but it is public so code that needs mTransform before Awake can call it
    /// early; the inited flag makes any repeat call do nothing.
    /// </summary>
    public void Init()
    {
        if (inited)
        {
            return;
        }

        mTransform = transform;

        inited = true;
    }

    void Start()
    {

    }

    void Update()
    {
        if (arrived == false)
        {
            if (mTransform.localPosition.z <= 0)
            {
                arrived = true;
            }
        }
    }
}
