/*
 * Holds the server-driven settings that LoadServerConfig parses and stores. The JsonName
 * attributes map the members to the shorter keys the server sends. The initializers supply the
 * values kept when a key is absent, such as 5 for startGameCostGas and int.MaxValue for the four
 * shop tip thresholds. ParseJson is the entry point and returns null when it fails.
 */
using System;
using UnityEngine;
using LitJson;
using System.Text.RegularExpressions;

public class ServerConfig {
    [JsonName("uscf")]
    public bool useChangeCfg;
    /// <summary>
    /// dialogType, useMax and alipay have no JsonName attribute and are read under their own names.
    /// </summary>
    public int dialogType = 2;
    [JsonName("costGas")]
    public int startGameCostGas = 5;

    [JsonName("stBuyGold")]
    public int shopTipBuyGold = int.MaxValue;

    [JsonName("stBuyGas")]
    public int shopTipBuyGas = int.MaxValue;

    [JsonName("stBuyCar")]
    public int showTipBuyCar = int.MaxValue;

    [JsonName("stUpCar")]
    public int showTipUpgradeCar = int.MaxValue;

    [JsonName("upData")]
    public bool isUpload = true;

    public bool useMax;
    public bool alipay;

    public override string ToString() {
        return JsonMapper.ToJson(this);
    }

    [JsonName("btnTxt")]
    public string buyBtnTxt {
        get {
            // A blank server value falls back to the localized string for the key "Sure".
            if (StringHelper.IsBlank(_buyBtnTxt)) {
                return TextAssetRead.GetStringByKey("Sure");
            }

            // Escape sequences in the server text are expanded, so a received backslash-n becomes
            // a real line break.
            return Regex.Unescape(_buyBtnTxt);
        }
        set {
            _buyBtnTxt = value;
        }
    }

    private string _buyBtnTxt;

    public static ServerConfig ParseJson(string json) {
        // A null or blank input returns null without trying to parse.
        if (StringHelper.IsBlank(json)) {
            return null;
        }

        try {
            return JsonMapper.ToObject<ServerConfig>(json);
        } catch(Exception ex) {
            // Parse errors are logged and turned into a null return instead of being rethrown.
            RaceDebug.LogError(ex);
        }

        return null;
    }
}
