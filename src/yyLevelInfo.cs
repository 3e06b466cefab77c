/*
 * Holds a level's id, star grade and race distance as inspector fields. It also defines a win
 * condition as a condition type paired with an integer threshold, kept in two lists that start
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class yyLevelInfo : MonoBehaviour
{
	public enum WinConditionType
	{
		SCT_AverageSpeedAbove,
		SCT_ThrowOutNpcNumAbove,
		SCT_MaxSpeedAbove,
		SCT_RearEndNumBelow,
		SCT_ThrillNumAbove,
		SCT_TimeBelow,
	};
	
	public class WinConditionItem
	{
		public WinConditionType condType;
		public int				value;
	};
	
	public int levelId;
	public int starGrade;
	public int raceDistance;
	
	BetterList<WinConditionItem> winConditions = new BetterList<WinConditionItem>();
	List<WinConditionItem> wins = new List<WinConditionItem>();
	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
