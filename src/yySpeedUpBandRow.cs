/*
 * On Start, spawns speed-up bands beside its own position under the same parent, then destroys
 * itself. A static flag makes successive rows alternate between three bands and two.
 */
using UnityEngine;

public class yySpeedUpBandRow : MonoBehaviour
{
    public static bool nextNumIsThree = false;

	public GameObject speedUpBandPrefab;

	Transform mTrans;

	void Start ()
	{
		mTrans = transform;

        if (nextNumIsThree)
        {
            AddSpeedUpBand(-2);
            AddSpeedUpBand(0);
            AddSpeedUpBand(2);
        }
        else
        {
            AddSpeedUpBand(-1);
            AddSpeedUpBand(1);
        }

        nextNumIsThree = !nextNumIsThree;

        NGUITools.Destroy(gameObject);
	}

    private void AddSpeedUpBand(int channel)
    {
        Vector3 pos = mTrans.localPosition;
        // Each lane is 5 units apart on x, so channels -2, 0, 2 give offsets -10, 0, 10, and
        // channels -1, 1 give -5, 5.
        pos += new Vector3(channel * 5.0f, 0.0f, 0.0f);
        yyTools.Instantiate(speedUpBandPrefab, mTrans.parent, pos);
    }
}
