/*
 * Holds the daily sign-in state in public static fields copied from one SignInDataItem, which is
 * loaded from DataStore or, on first run, from the bundled SignInData asset. Callers change the
 * static fields and then call SaveSignInData, which copies them back into the item and stores its
 * JSON. SetSignInList replaces the item and refreshes the fields.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SignInDataManager : MonoBehaviour
{

    public static string SIGNIN_DATA = "SIGNIN_DATA";
    // 当前签到天数
    public static int signInDays = 0;
    // 当前签到状态
    public static int signInIState = 0;
    public static bool isLoadOver = false;

    public static List<int> otherAwardDayList = new List<int>();
    public static SignInDataItem signDataItem;
    public static int signInLastDays;
    public static int constNum; //首次签到所需钻石
    public static AwardType constTyp; //首次签到所需类型
    public static List<SignInOtherItem> signOtheItem;
    public static List<AwardItem> signAwardList;


    public static void Init()
    {
        ReadSignData();
    }

    public static void ReadSignData()
    {
        // Loads only once; later calls keep the current item until SetSignInList replaces it.
        if (signDataItem != null)
        {
            return;
        }
        if (DataStore.HasKey(SIGNIN_DATA))
        {
            string json = DataStore.GetString(SIGNIN_DATA);
            signDataItem = JsonMapper.ToObject<SignInDataItem>(json);
        }
        else
        {
            // Resources.Load returns null for a missing asset, and reading .text then throws.
            string json = Resources.Load<TextAsset>("TextAssets/SignInData").text;
            signDataItem = JsonMapper.ToObject<SignInDataItem>(json);
        }
        GetSignInJson();
    }

    public static void GetSignInJson()
    {
        // signAwardList and signOtheItem share the item's list objects, so edits to their contents
        // reach the item without being copied.
        signAwardList = signDataItem.signAward;
        signInDays = signDataItem.signInDays;
        signInLastDays = signDataItem.signInLast;
        constNum = signDataItem.constNum;
        constTyp = signDataItem.constTyp;
        signInIState = signDataItem.signInState;
        signOtheItem = signDataItem.signOtherItem;

        // Rebuilt from scratch so that it lists exactly the days of the current signOtherItem
        // entries.
        otherAwardDayList.Clear();
        foreach (var item in signOtheItem)
        {
            otherAwardDayList.Add(item.days);
        }
    }

    public static AwardItem GetSignAward()
    {
        // signInDays is used as a zero-based index; a value at or beyond the list count throws
        // ArgumentOutOfRangeException.
        return signAwardList[signInDays];
    }

    // 签到数据
    public static void SetSignInList(SignInDataItem signInData)
    {
        signDataItem = signInData;
        GetSignInJson();
    }

    //保存签到数据
    public static void SaveSignInData()
    {
        // signAward is not copied back; only edits to the shared list's contents are saved, not a
        // reassigned signAwardList.
        signDataItem.signInDays = signInDays;
        signDataItem.signInLast = signInLastDays;
        signDataItem.constNum = constNum;
        signDataItem.constTyp = constTyp;
        signDataItem.signInState = signInIState;
        signDataItem.signOtherItem = signOtheItem;
        string json = JsonMapper.ToJson(signDataItem);
        DataStore.SetString(SIGNIN_DATA, json);
    }
}
