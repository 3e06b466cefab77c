/*
 * Builds the request bodies posted by the loaders in this program. Init collects the fields common
 * to every request: the account object, the user's diamond, gold, gas and rmb counts, a new-user
 * flag, a timestamp and OSHelper.Version. Each request method calls Init, adds its own keys,
 * serializes the data with JsonMapper.ToJson and returns the ToString of a StringCrypto built from
 * that JSON. The one exception is test, which returns the plain JSON. Many methods, such as
 * Update, InitConfig, Login, GetMail, GetLottery, GetCarTeam, GetGifts, GetCar and GetRacer, add
 * nothing, so their bodies are identical apart from the timestamp.
 */
using LitJson;

using System;
using System.Text.RegularExpressions;

public class ProtocolParameter {
    public static JsonData Init() {
        JsonData jd = new JsonData();
        // The account info is round-tripped through ToJson and ToObject so that it nests as a JSON
        // object instead of being embedded as a string.
        jd["account"] = JsonMapper.ToObject(DataManager.GetAccountInfo().ToJson());
        // The counts are sent as strings, for example 120 becomes "120", not as JSON numbers.
        jd["diamond"] = DataManager.getUserData().DiamondNumber.ToString();
        jd["gold"] = DataManager.getUserData().GoldNumber.ToString();
        jd["gas"] = DataManager.getUserData().gasNumber.ToString();
        jd["rmb"] =  DataManager.getUserData().rechargeRmbNum.ToString();
        // The boolean is sent as the string "1" or "0".
        jd["newUser"] = DataManager.getUserData().isNewUser ? "1" : "0";
        jd["ts"] = DateHelper.getCurrentDateTime();
        jd["v"] = OSHelper.Version;

        return jd;
    }

    /// <summary>
    /// 测试服务器，测试用~~
    /// </summary>
    /// <returns></returns>
    public static string test() {
        // Unlike the other methods, this returns unwrapped JSON, and testInt is a real number, not
        // a string.
        JsonData jd = Init();

        jd["testInt"] = 1;
        jd["testStr"] = "testStr";

        return JsonMapper.ToJson(jd);
    }

    /// <summary>
    /// Updates the get configuration.
    /// </summary>
    /// <returns>The get configuration.</returns>
    public static string Update() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    public static string InitConfig() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Login
    /// </summary>
    /// <returns>The login.</returns>
    public static string Login() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Get Notice
    /// </summary>
    /// <returns>The notice.</returns>
    public static string GetNotice(string noticeType) {
        JsonData jd = Init();
        jd["noticeType"] = noticeType;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the mail.
    /// </summary>
    /// <returns>The mail.</returns>
    public static string GetMail() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    public static string UploadMail(int mailId) {
        JsonData jd = Init();
        // The int id is sent as a string under the key "MailId", whose capitalization differs from
        // the other keys.
        jd["MailId"] = mailId.ToString();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the task.
    /// </summary>
    /// <returns>The task.</returns>
    public static string GetTask(string tag) {
        // GetTaskList sends "0" for the task list and "1" for the achievement list.
        JsonData jd = Init();
        jd["tag"] = tag;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the award.
    /// </summary>
    /// <returns>The award.</returns>
    public static string GetAward(string tag) {
        JsonData jd = Init();
        jd["tag"] = tag;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the sign in.
    /// </summary>
    /// <returns>The sign in.</returns>
    public static string GetSignIn(string tag) {
        JsonData jd = Init();
        // GetSignList uses this form with "0". The two-argument overload below adds a "days"
        // string.
        jd["tag"] = tag;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    public static string GetSignIn(string tag, string days) {
        JsonData jd = Init();
        jd["tag"] = tag;
        jd["days"] = days;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Exchange
    /// </summary>
    /// <param name="code">Code.</param>
    public static string Exchange(string code) {
        JsonData jd = Init();
        jd["excode"] = code;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the shop.
    /// </summary>
    /// <returns>The shop.</returns>
    public static string GetShop(string type) {
        JsonData jd = Init();
        // GetShopList sends "0" through "5", one per catalogue: gold, diamond, gas, gift card,
        // gift and recharge.
        jd["shopType"] = type;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the lottery.
    /// </summary>
    /// <returns>The lottery.</returns>
    public static string GetLottery() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the car team.
    /// </summary>
    /// <returns>The car team.</returns>
    public static string GetCarTeam() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the rank.
    /// </summary>
    /// <returns>The rank.</returns>
    public static string GetRank(string tag) {
        JsonData jd = Init();
        jd["tag"] = tag;
        // The user's group id from RankDataManager is included, and GetUploadScore sends it too.
        jd["group"] = RankDataManager.GetUserGroupId().ToString();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// Gets the send gas.
    /// </summary>
    /// <returns>The send gas.</returns>
    /// <param name="uid">User ID.</param>
    public static string GetSendGas(string uid) {
        JsonData jd = Init();
        jd["SendGasToUid"] = uid;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// 上传比赛成绩
    /// </summary>
    /// <returns>The upload score.</returns>
    public static string GetUploadScore(long score, string car, string driver, string match, string power, string rpower) {
        JsonData jd = Init();
        jd["car"] = car;
        jd["driver"] = driver;
        jd["match"] = match;
        jd["power"] = power;
        jd["rpower"] = rpower;
        // The long score is sent as a string, for example 15230 becomes "15230". The other values
        // pass through as the caller gives them.
        jd["score"] = score.ToString();
        jd["group"] = RankDataManager.GetUserGroupId().ToString();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    /// <summary>
    /// 上传UserPrefs
    /// </summary>
    /// <returns>The updata for user prefs.</returns>
    public static string GetUpdatePrefs() {
        JsonData jd = Init();

        // UserPrefs is round-tripped like the account so that it nests as an object.
        jd["UserPrefs"] = JsonMapper.ToObject(UserPrefsDataManager.GetUserPrefs().ToJson());
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    public static string GetGifts() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }
    /// <summary>
    /// 上传反馈内容
    /// </summary>
    /// <returns>The feedback.</returns>
    public static string GetFeedBack(string content) {
        JsonData jd = Init();

        jd["feedback"] = content;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    public static string GetUploadData(string tag, string data) {
        JsonData jd = Init();

        jd["tag"] = tag;
        jd["data"] = data;
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    public static string GetCar() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }

    public static string GetRacer() {
        JsonData jd = Init();
        return new StringCrypto(JsonMapper.ToJson(jd)).ToString();
    }
}
