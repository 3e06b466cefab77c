/*
 * Holds five static buff weights and base times, filled from the box-buff config by Init.
 * GetBuffIndex picks an index by weighted random roll.
 */
using UnityEngine;

public class kkAllocSpecialtSation
{
	public static int[] buffsWeights = new int[5];
	public static float[] buffsBaseTime = new float[5];
    public static void Init()
	{
		RaceDesignTimeConfig.LoadBoxBuffsConfig ();
		yyRandomBoxItem.pickUpTimes = 0;
        yyRandomBoxItem.firstBigBoosted = false;

	}

	public static int GetBuffIndex()
	{
		int sum = 0;
		for (int i = 0 ; i < buffsWeights.Length; ++i)
		{
			sum += buffsWeights[i];
		}
		// Example: weights {2,3,0,5,0} sum to 10, and a roll of 4 passes border 2 and stops at
		// border 5, giving index 1. If all weights are 0, the roll is 0, nothing matches, and the
		// last line picks uniformly.
		int roll = Random.Range(0, sum);
		int border = 0;
		for (int i = 0 ; i < buffsWeights.Length; ++i)
		{
			border += buffsWeights[i];
			if(roll < border)
			{
				return i;
			}
		}
		return Random.Range(0, buffsWeights.Length);
	}
	
	public static float GetBuffBaseTime(int ID)
	{
		return buffsBaseTime [ID];
	}
}
