/*
 * When ComplieSetting.FetchConfigFromWeb is set, Start reads the car item config file and hands
 * its text to CarDataManager.ReadCarItemList. A missing reader or blank content ends the load
 * early, and any exception is logged as a warning.
 */
using System;
using UnityEngine;

public class DebugLoadCar :MonoBehaviour
{
	void Start ()
	{
		try {
			if (ComplieSetting.FetchConfigFromWeb) {
                ByteReader reader = RaceDesignTimeConfig.LoadConfigFile(RaceDesignTimeConfig.CarItemName);
                if (reader == null)
                {
					return;
				}
				string line;
				string content = string.Empty;
				while ((line = reader.ReadLine()) != null) {
					// The lines are joined with no separator, so the line breaks are lost.
					content += line;
				}

				if (StringHelper.IsBlank (content)) {
					RaceDebug.LogWarning (string.Format ("Read {0} no content", RaceDesignTimeConfig.CarItemName));
					return;
				}
                
                CarDataManager.ReadCarItemList(content);
                
			}
		} catch (Exception e) {
			RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
		}
	}
}
