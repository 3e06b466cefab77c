/*
 * Counts the first trigger entry while a player vehicle exists, then tells the race info to skip
 * the station.
 */
using UnityEngine;

public class yyGasStation : MonoBehaviour
{
	bool passed = false;
	
	void OnTriggerEnter(Collider other)
	{
		if(passed)
			return;
		
		yyPlayerVehicle player = yyPlayerVehicle.instance;
		if(player == null)
			return;
		
		NormalRaceInfo.gasStationNumber++;
		NormalRaceInfo.SkipGasStation();
		passed = true;
	}
}
