/*
 * Creates road tile instances for the track and destroys them when freed. AllocRoadTile picks
 * either a debug-chosen prefab or a sequence that alternates runs of one randomly chosen road type
 * with four-piece tunnels, and it never returns null, handing back an empty GameObject instead.
 * The newest instance from Awake becomes the static instance. gameIndex counts Awake calls across
 * all instances and is read only by AllocRoadTile02.
 */
using System;
using UnityEngine;

public class yyRoadTileAllocator : MonoBehaviour
{
	static int gameIndex = 0;

    public static yyRoadTileAllocator instance { get; private set; }

    public Transform roadPrefab;
    public Transform[] roadPrefabs;

    public Transform tunnelFirst;
    public Transform tunnelMid;
    public Transform tunnelEnd;

    public GameObject[] roadPrefabsAll;

    private int countOfCurType = 0;

    private int nextIndex = 0;
    private int curCount = 0;

    /// <summary>
    /// -2 means no tile has been made yet, -1 means a tunnel is in progress, and any other value is
    /// an index into roadPrefabs.
    /// </summary>
    int curTileType = -2;

    /// <summary>
    /// Number of road tiles in a run before a tunnel starts; it begins at 4 and grows by one per
    /// tunnel up to 10.
    /// </summary>
    int numofCurType = 4;

    public Transform AllocRoadTile()
    {
        Transform res = null;

        if (yyDebugConfig.roadAllocMode == yyDebugConfig.ROAD_ALLOC_MODE_SPEC)
        {
            res = AllocRoadTileSpec();
        }
        else
        {
            res = AllocRoadTile03();
        }

        if (res == null)
        {
            res = (new GameObject()).transform;
        }

        return res;
    }

    /// <summary>
    /// Returns null when roadPrefabsAll is null, the configured index is out of range, or the slot
    /// is empty, so the caller can fall back.
    /// </summary>
    public Transform AllocRoadTileSpec()
    {
        if (roadPrefabsAll == null)
        {
            return null;
        }

        int index = yyDebugConfig.roadAllocSpecIndex;
        if (index >= 0 && index < roadPrefabsAll.Length)
        {
            GameObject prefab = roadPrefabsAll[index];
            if (prefab != null)
            {
                GameObject objInst = (GameObject)GameObject.Instantiate(prefab);
                if (objInst != null)
                {
                    return objInst.transform;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Looks on the tile root first, then in its children.
    /// </summary>
    private yyFogAndSkySetting GetFogAndSkySetting(Transform transTile)
    {
        yyFogAndSkySetting res = transTile.GetComponent<yyFogAndSkySetting>();
        if (res == null)
        {
            res = transTile.GetComponentInChildren<yyFogAndSkySetting>();
        }

        return res;
    }
    
    public Transform AllocRoadTile03()
    {
        Transform result = null;

        // A tunnel is first, mid, mid, end: the counter goes 1, 2, 3, 4, so at 4 the tunnel is
        // done and a new random road type starts.
        if (curTileType == -2 
            || (curTileType == -1 && countOfCurType >= 4))
        {
            // Fog and sky are updated only here, when a new road type begins. Tiles that continue
            // a run or form a tunnel keep the current setting.
            curTileType = UnityEngine.Random.Range(0, 65535) % roadPrefabs.Length;
            result = (Transform)GameObject.Instantiate(roadPrefabs[curTileType]);
            countOfCurType = 1;

            yyFogAndSky.UpdateSetting(GetFogAndSkySetting(result));

            return result;
        }

        if (curTileType == -1)
        {
            // 隧道
            if (countOfCurType < 3)
            {
                result = (Transform)GameObject.Instantiate(tunnelMid);
            }
            else
            {
                result = (Transform)GameObject.Instantiate(tunnelEnd);
            }
            countOfCurType++;
            return result;
        }

        // 非隧道
        if (countOfCurType >= numofCurType)
        {
            // 隧道
            curTileType = -1;
            result = (Transform)GameObject.Instantiate(tunnelFirst);
            countOfCurType = 1;

            if (numofCurType < 10)
            {
                numofCurType++;
            }

            return result;
        }
        else
        {
            result = (Transform)GameObject.Instantiate(roadPrefabs[curTileType]);
            countOfCurType++;
            return result;
        }
    }

    public Transform AllocRoadTile02()
    {

		// Picks the prefab from the number of allocator Awakes. For example, the second Awake with
		// 3 prefabs gives index 1.
		nextIndex = (gameIndex - 1) % roadPrefabs.Length;
		if (nextIndex >= roadPrefabs.Length)
		{
			nextIndex = 0;
		}

		Transform result = (Transform)GameObject.Instantiate(roadPrefabs[nextIndex]);

		curCount++;

		if (curCount >= 10)
		{
			curCount = 0;
			nextIndex++;
		}

		return result;
	}

	public Transform AllocRoadTile01()
    {
        // Clamps the configured road type into the valid prefab index range.
        int roadTypeId = SystemConfigTemp.roadTypeId;
        if (roadTypeId < 0)
        {
            roadTypeId = 0;
        }

        if (roadTypeId >= roadPrefabs.Length)
        {
            roadTypeId = roadPrefabs.Length - 1;
        }

        return (Transform)GameObject.Instantiate(roadPrefabs[roadTypeId]);
    }

    public void FreeRoadTile(Transform tileToFree)
    {
        NGUITools.Destroy(tileToFree.gameObject);
    }

    void Awake()
    {
        if (instance != null)
        {
            RaceDebug.LogWarning("Warning: yyRoadTileAllocator Awake() instance != null");
        }

        // A later allocator replaces an earlier one after the warning.
        instance = this;
		gameIndex++;
    }

    void OnDestroy()
    {
        if (instance != this)
        {
            RaceDebug.LogWarning("Warning: yyRoadTileAllocator OnDestroy() instance != this");
        }

        // Clears the static reference only when this object is the one held, so destroying a stale
        // allocator leaves the newer one in place.
        if (instance == this)
        {
            instance = null;
        }
    }
}
