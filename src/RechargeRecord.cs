/*
 * Keeps an in-memory list of recharge record strings and saves the whole list as JSON under the
 * DataStore key RechargeRecord after every change. GetRecords reloads the list from storage while
 * it is empty.
 */
using UnityEngine;


public class RechargeRecord
{
	public static BetterList<string> recordList = new BetterList<string>();

	public static void AddRecord(ShopItem si)
	{
		string format = "rmb:{0},dt:{1},f:{2};";
		recordList.Add(string.Format(format, si.rmb, DateHelper.getCurrentDate(), PayConstants.CurrentPoint));
		Save();
	}

	public static void AddRecord(int rmb, int state)
	{
		// Entries look like rmb:600,dt:<date-time>,f:<point>,s:1; unlike the ShopItem overload,
		// this one adds the state field and uses a full date-time.
		string format = "rmb:{0},dt:{1},f:{2},s:{3};";
		recordList.Add(string.Format(format, rmb, DateHelper.getCurrentDateTime(), PayConstants.CurrentPoint, state));
		Save();
	}
	
	public static void Save()
	{
		DataStore.SetString("RechargeRecord", JsonHelper.ToJson(recordList));
	}
	
	public static BetterList<string> GetRecords()
	{
		if (null == recordList || recordList.size <= 0)
		{
			recordList = DataStore.GetObject<BetterList<string>>("RechargeRecord");
		}
		if (null == recordList || recordList.size <= 0)
		{
			recordList = new BetterList<string>();
		}
		return recordList;
	}
	
	public static void RemoveAll()
	{
		recordList.Clear();
		Save();
	}
}
