/*
 * Base component holding the buff item a handler tracks. Start and Update are empty virtual hooks.
 */
using UnityEngine;

public class yyBuffHandler : MonoBehaviour {

	[HideInInspector]
	[System.NonSerialized]
	public yyBuffItem buffItemRef = null;

	protected virtual void Start () {	
	}
	
	protected virtual void Update () {
		
	}
}
