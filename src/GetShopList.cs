/*
 * Loads the shop catalogues from the server and stores them in ShopDataManager and
 * GiftDataManager. Start launches six coroutines at once. Each one posts to URLs.GetShopUrl with a
 * different shop type, from "0" to "5", waits for its own response, and turns it into JSON through
 * StringHelper.SwapChar and StringCrypto.getValue before parsing. Every coroutine increments and
 * decrements the shared static REQUEST_COUNT, so the guard in Start stays closed until all six
 * have finished. OnDestroy resets the count if the requesting instance is destroyed while requests
 * are pending.
 */
using System.Collections;
using UnityEngine;

public class GetShopList : MonoBehaviour {
    private static int REQUEST_COUNT = 0;
    // The instance whose requests REQUEST_COUNT counts.
    private static GetShopList requester;

    private void Start() {
        if (REQUEST_COUNT > 0) {
            return;
        }

        if (OSHelper.HasNetWork()) {
            requester = this;
            // Each coroutine increments the count before its first yield, so the count reaches 6
            // before Start returns. Each one then finishes on its own, and the order depends on
            // which response arrives first.
            StartCoroutine(CheckGold());
            StartCoroutine(CheckDiamnd());
            StartCoroutine(GetGas());
            StartCoroutine(GetGiftCard());
            StartCoroutine(GetGift());

            StartCoroutine(GetRechargeDia());
        }
    }

    IEnumerator CheckGold() {
        REQUEST_COUNT++;
        // Shop type "0" gives a ShopItem list that is stored by SetGoldList.
        WWW www = HttpHelper.WWWPost(URLs.GetShopUrl(), ProtocolParameter.GetShop("0"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    // The list is stored before it is logged, so a parse failure throws before
                    // either step.
                    var list = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<ShopItem>>(json);
                    ShopDataManager.SetGoldList(list);
                    RaceDebug.Log("Get Shop Gold List Response:\n" + json);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(string.Format("Parse Shop Gold List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Shop Gold List Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Shop Gold List:{0}", www.error));
        }

        REQUEST_COUNT--;
    }

    IEnumerator CheckDiamnd() {
        REQUEST_COUNT++;
        // Shop type "1" gives a ShopItem list that is stored by SetDiamondList. A failure here
        // does not affect the other five coroutines.
        WWW www = HttpHelper.WWWPost(URLs.GetShopUrl(), ProtocolParameter.GetShop("1"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    var list = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<ShopItem>>(json);
                    ShopDataManager.SetDiamondList(list);
                    RaceDebug.Log("Get Shop Diamond List Response:\n" + json);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(
                        string.Format("Parse Shop Diamond List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Shop Diamond List Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Shop Diamond List:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    IEnumerator GetGas() {
        REQUEST_COUNT++;
        // Shop type "2" gives a ShopItem list that is stored by SetGasList.
        WWW www = HttpHelper.WWWPost(URLs.GetShopUrl(), ProtocolParameter.GetShop("2"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    var list = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<ShopItem>>(json);
                    ShopDataManager.SetGasList(list);
                    RaceDebug.Log("Get Shop Gas List Response:\n" + json);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(
                        string.Format("Parse Shop Gas List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Shop Gas List Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Shop Gas List:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    IEnumerator GetGiftCard() {
        REQUEST_COUNT++;
        // Shop type "3" is parsed into GiftCardInfo items instead of ShopItem and stored by
        // SetGiftCardList.
        WWW www = HttpHelper.WWWPost(URLs.GetShopUrl(), ProtocolParameter.GetShop("3"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    var list = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<GiftCardInfo>>(json);
                    ShopDataManager.SetGiftCardList(list);
                    RaceDebug.Log("Get Shop Gfit Card List Response:\n" + json);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(
                        string.Format("Parse Shop Gfit Card List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Shop Gfit Card List Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Shop Gfit Card List:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    IEnumerator GetGift() {
        REQUEST_COUNT++;
        // Shop type "4" is parsed into GiftInfo items and assigned straight to
        // GiftDataManager.giftInfos, not stored through ShopDataManager.
        WWW www = HttpHelper.WWWPost(URLs.GetShopUrl(), ProtocolParameter.GetShop("4"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    var list = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<GiftInfo>>(json);
                    GiftDataManager.giftInfos = list;
                    RaceDebug.Log("Get Gift List Response:\n" + json);
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(
                        string.Format("Parse Gift List Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Shop Gift Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Shop Gold List:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    IEnumerator GetRechargeDia() {
        REQUEST_COUNT++;
        // Shop type "5" returns a single object instead of a list. It holds three keys: "ReDia",
        // "ChangeGas" and "ChangeGold".
        WWW www = HttpHelper.WWWPost(URLs.GetShopUrl(), ProtocolParameter.GetShop("5"));
        yield return www;

        if (StringHelper.IsBlank(www.error)) {
            if (!StringHelper.IsBlank(www.text)) {
                try {
                    string json = StringCrypto.getValue(StringHelper.SwapChar(www.text));
                    RaceDebug.Log("Get Recharge Diamond Response:\n" + json);
                    // The three fields are assigned in order. An exception on a later key leaves
                    // rechargeDiamond, and possibly changeGas, already replaced.
                    var jd = LitJson.JsonMapper.ToObject(json);
                    var rechargeItem = LitJson.JsonMapper.ToObject<ShopItem>(jd["ReDia"].ToJson());
                    ShopDataManager.rechargeDiamond = rechargeItem;

                    var info = LitJson.JsonMapper.ToObject<ChangeInfo>(jd["ChangeGas"].ToJson());
                    ShopDataManager.changeGas = info;
                    info = LitJson.JsonMapper.ToObject<ChangeInfo>(jd["ChangeGold"].ToJson());
                    ShopDataManager.changeGold = info;
                } catch (System.Exception e) {
                    RaceDebug.LogWarning(
                        string.Format("Parse Recharge Diamond Error:{0}", e.Message));
                }
            } else {
                RaceDebug.Log("Shop Recharge Diamond Response Is Null!");
            }
        } else {
            RaceDebug.LogWarning(string.Format("Get Recharge Diamond:{0}", www.error));
        }
        REQUEST_COUNT--;
    }

    void OnDestroy() {
        // Destroyed mid-request (a scene change), its coroutines stop before they count down.
        if (requester == this) {
            REQUEST_COUNT = 0;
        }
    }
}
