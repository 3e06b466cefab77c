/*
 * On Start, reports player data to the upload-data endpoint: owned car levels as type "1", racers
 * as "2" and recharge records as "3", each in its own coroutine. The static REQUEST_COUNT counts
 * running uploads, so a later instance's Start does nothing while any are in flight. Uploads run
 * only with network access and serverConfig.isUpload set. Replies pass through SwapChar and
 * StringCrypto.getValue; only the recharge upload acts on "success", by clearing its records.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;

public class UploadData : MonoBehaviour {

    /// <summary>
    /// Each coroutine increments this on entry and decrements it at its end.
    /// </summary>
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static UploadData requester;

	void Start () {

        if (REQUEST_COUNT > 0) 
        {
            return;
        }

        if (OSHelper.HasNetWork() && ServerConfigDataManager.serverConfig.isUpload) 
        {
            // Recorded before the coroutines start, so OnDestroy can tell the instance that owns
            // the count.
            requester = this;
            // StartCoroutine runs each body up to its first yield at once, so the count reaches 2
            // or 3 before Start returns. UploadRecharge with no records counts up and down without
            // yielding.
            StartCoroutine(UploadCar());
            StartCoroutine(UploadRacer());
            StartCoroutine(UploadRecharge());
        }
	}

    private static IEnumerator UploadCar() 
    {
        REQUEST_COUNT++;

        string data = string.Empty;
        // Car id 5 with levels 2, 3, 1, 4 gives "id:5;l:(2,3,1,4);", and entries are concatenated
        // one after another.
        string dataformat = "id:{0};l:({1},{2},{3},{4});";

        foreach (CarItem ci in CarDataManager.GetOwnCarList())
        {
            data += string.Format(dataformat, ci.id, ci.maxSpeedLevel, ci.accelLevel, ci.ecoGasLevel, ci.weightLevel);
        }

        WWW www = HttpHelper.WWWPost(URLs.GetUploadDataUrl(), ProtocolParameter.GetUploadData("1", data));

        yield return www;
        
        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
           {
                try
                {
                    string result = StringCrypto.getValue(StringHelper.SwapChar (www.text, 0, 1));

                    RaceDebug.Log("Upload Data Response:\n" + result);

                    if (StringHelper.DefaultBlank(result).StartsWith("success")) {
                        UploadCarSuccess();
                    }
                }
                catch (Exception exc)
                {
                    RaceDebug.LogWarning(string.Format("Upload Data Error:{0}", exc.Message));
                }
           }
           else
           {
               RaceDebug.LogWarning("Upload Data Response Is Null!");
           }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Upload Data Error:{0}", www.error));
        }

        // Reached after any error path too, since exceptions in decoding are caught above.
        REQUEST_COUNT--;
    }

    public static void UploadCarSuccess() 
    {

    }

    private static IEnumerator UploadRacer()
    {
        REQUEST_COUNT++;

        string data = string.Empty;
        // A racer with id 7 and level 3 gives "id:7;l:3;".
        string dataformat = "id:{0};l:{1};";

        foreach (OwnRacerItem racer in RacerDataManager.ownRacerList)
        {
            data += string.Format(dataformat, racer.id, racer.level);
        }

        WWW www = HttpHelper.WWWPost(URLs.GetUploadDataUrl(), ProtocolParameter.GetUploadData("2", data));

        yield return www;

        if (StringHelper.IsBlank(www.error))
        {
            if (!StringHelper.IsBlank(www.text))
            {
                try
                {
                    string result = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));

                    RaceDebug.Log("Upload Data Response:\n" + result);

                    if (StringHelper.DefaultBlank(result).StartsWith("success"))
                    {
                    }
                }
                catch (Exception exc)
                {
                    RaceDebug.LogWarning(string.Format("Upload Data Error:{0}", exc.Message));
                }
            }
            else
            {
                RaceDebug.LogWarning("Upload Data Response Is Null!");
            }
        }
        else
        {
            RaceDebug.LogWarning(string.Format("Upload Data Error:{0}", www.error));
        }

        REQUEST_COUNT--;
    }

    private static IEnumerator UploadRecharge() 
    {
        REQUEST_COUNT++;

        string data = string.Empty;

        foreach (string s in RechargeRecord.GetRecords())
        {
            data += s;
        }

        // No records means no request.
        if (!StringHelper.IsBlank(data)) 
        {
            WWW www = HttpHelper.WWWPost(URLs.GetUploadDataUrl(), ProtocolParameter.GetUploadData("3", data));

            yield return www;

            if (StringHelper.IsBlank(www.error))
            {
                if (!StringHelper.IsBlank(www.text))
                {
                    try
                    {
                        string result = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));

                        RaceDebug.Log("Upload Data Response:\n" + result);

                        if (StringHelper.DefaultBlank(result).StartsWith("success"))
                        {
                            // Records are removed only after the server confirms; on any failure
                            // they stay and are sent again next time.
                            RechargeRecord.RemoveAll();
                        }
                    }
                    catch (Exception exc)
                    {
                        RaceDebug.LogWarning(string.Format("Upload Data Error:{0}", exc.Message));
                    }
                }
                else
                {
                    RaceDebug.LogWarning("Upload Data Response Is Null!");
                }
            }
            else
            {
                RaceDebug.LogWarning(string.Format("Upload Data Error:{0}", www.error));
            }
        }

        

        REQUEST_COUNT--;
    }

    void OnDestroy()
    {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this)
        {
            REQUEST_COUNT = 0;
        }
    }
}
