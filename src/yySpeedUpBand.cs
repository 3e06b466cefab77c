/*
 * A pickup item whose Start and Update overrides do nothing.
 */
using UnityEngine;

public class yySpeedUpBand : yyPickupItem
{

	protected override void Start ()
	{

	}

	protected override void Update ()
	{

	}
}
