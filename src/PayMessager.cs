/*
 * Bridges the game and a native payment class through static AndroidJavaClass calls and relays the
 * native side's results back to the game. CallFee opens the native fee dialog, and ShowFeeDialog
 * first syncs the user id and then shows an in-game confirmation box or calls CallFee directly.
 * The four flag queries return a fixed default when the native call throws. Result callbacks take
 * a "rmb;point;result" string, record it with RechargeRecord, then notify the matching delegate
 * and the IPayResultMessage listener.
 */
using UnityEngine;
using System;

public class PayMessager : MonoBehaviour
{
    /// <summary>
    /// Fully qualified Java class name that every native call looks up again.
    /// </summary>
    public static readonly string JavaClass = "com.xl.urace.unity.RacePay";
    private void Awake()
    {
        instance = this;
    }
    public void CallFee(int point, int rmb)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            // Errors are logged and not rethrown, so a failed call simply shows no dialog.
            jc.CallStatic("showFeeDialog", point, rmb);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("CallFee error!" + e.StackTrace);
        }
    }
    public void CallFee(int rmb)
    {
        try
        {
			int point = PayConstants.CurrentPoint;
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            // The point comes from PayConstants.CurrentPoint rather than from the caller.
            jc.CallStatic("showFeeDialog", PayConstants.CurrentPoint, rmb);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("CallFee error!" + e.StackTrace);
        }
    }
    public static bool IsShowAlipay()
    {
        bool flag = false;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            // Stays false if the class lookup or the call throws.
            flag = jc.CallStatic<bool>("isAlipay");
        }
        catch (Exception e) { }
        return flag;
    }
    public static void SetUserId()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            // The id returned by the native setUserId replaces the stored UserId, so after login
            // the server id passes through the native side before it is saved.
            string id = jc.CallStatic<string>("setUserId", DataManager.GetAccountInfo().UserId);
            AccountInfo info = DataManager.GetAccountInfo();
            info.UserId = id;
            DataManager.SetAccountInfo(info, true);
        }
        catch (Exception e) { }
    }
    public static bool IsShowConfirm()
    {
        // Defaults to true, so the in-game confirmation box is shown when the native side cannot
        // answer.
        bool flag = true;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            flag = jc.CallStatic<bool>("isShowConfirmFlag");
        }
        catch (Exception e) { }
        return flag;
    }
    public static bool IsShowFeeOnCancel()
    {
        bool flag = false;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            flag = jc.CallStatic<bool>("isShowFeeOnCancel");
        }
        catch (Exception e) { }
        return flag;
    }
    public static bool IsShowPrice()
    {
        bool flag = true;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            flag = jc.CallStatic<bool>("isShowPrice");
        }
        catch (Exception e) { }
        return flag;
    }
    public void ShowFeeDialog(int rmb, string content)
    {
        // The id is synced again every time a dialog is requested.
        SetUserId();
        int point = PayConstants.CurrentPoint;
        if (IsShowConfirm())
        {
            payMessageBox.content = content;
            payMessageBox.rmb = rmb;
            payMessageBox.Show();
        }
        else
        {
            CallFee(point, rmb);
        }
    }
    #region Json Object
    public class PayResult
    {
        public int rmb;
        public int point;
        public string result;
        public PayResult() { }
        public PayResult(int rmb, int point)
        {
            this.rmb = rmb;
            this.point = point;
        }
        public PayResult(int rmb, int point, string result)
        {
            this.rmb = rmb;
            this.point = point;
            this.result = result;
        }
        public override string ToString()
        {
            // Writes the same ';' format that ParseResult reads, plus a trailing ';': rmb 6, point
            // 3 and "ok" give "6;3;ok;".
            return rmb + ";" + point + ";" + result + ";";
        }
    }
    #endregion
    public MessageBox messageBox;
    public PayMessageBox payMessageBox;
    public PayNotify paySuccess;
    public PayNotify payCancel;
    public PayNotify payFail;
    public PayNotify payNoService;
    public IPayResultMessage payResultMessage;
    public static PayMessager instance;

    public delegate void PayNotify(PayResult payResult);
    // 解析返回充值结果
    private PayResult ParseResult(string result)
    {
        // "6;3;ok" gives rmb 6, point 3 and result "ok"; extra parts are ignored, fewer than three
        // give null, and a non-numeric number part makes int.Parse throw.
        string[] items = result.Split(";".ToCharArray());
        if (items.Length < 3)
        {
            return null;
        }
        return new PayResult()
        {
            rmb = int.Parse(items[0]),
            point = int.Parse(items[1]),
            result = items[2]
        };
    }
    // java:支付成功回调
    public void PaySuccess(string result)
    {
        // The string is parsed again for each use; success is recorded with code 0 before the
        // delegate and then the listener are notified.
        RechargeRecord.AddRecord(ParseResult(result).rmb, 0);
        RaceDebug.Log(string.Format("Pay Success:{0}", result));
        if (paySuccess != null)
        {
            paySuccess(ParseResult(result));
        }
        if (payResultMessage != null)
        {
            payResultMessage.PaySuccess(ParseResult(result));
        }
    }
    // java:支付取消回调
    public void PayCancel(string result)
    {
        // A cancel is recorded with code 2.
        RechargeRecord.AddRecord(ParseResult(result).rmb, 2);
        RaceDebug.Log(string.Format("Pay Cancel:{0}", result));
        if (payCancel != null)
        {
            payCancel(ParseResult(result));
        }
        if (payResultMessage != null)
        {
            payResultMessage.PayCancel(ParseResult(result));
        }
    }
    // java:亲，目前没有合适的合作方案，请尝试其他方式付款哦~
    public void PayNoService(string result)
    {
        // A no-service result is recorded with code 4.
        RechargeRecord.AddRecord(ParseResult(result).rmb, 4);
        RaceDebug.Log(string.Format("Pay No Service:{0}", result));
        if (payNoService != null)
        {
            payNoService(ParseResult(result));
        }
        if (payResultMessage != null)
        {
            payResultMessage.PayNoService(ParseResult(result));
        }
    }
    // java:支付失败回调
    public void PayFail(string result)
    {
        // A failure is recorded with code 3.
        RechargeRecord.AddRecord(ParseResult(result).rmb, 3);
        RaceDebug.Log(string.Format("Pay Fail:{0}", result));
        if (payFail != null)
        {
            payFail(ParseResult(result));
        }
        if (payResultMessage != null)
        {
            payResultMessage.PayFail(ParseResult(result));
        }
    }
	/// <summary>
	/// A single listener that works alongside the four delegates; each of its methods gets its own
	/// freshly parsed result.
	/// </summary>
	public interface IPayResultMessage
	{
		/// <summary>
		/// 支付成功
		/// </summary>
		/// <param name="result">Result.</param>
		void PaySuccess(PayResult result);
		/// <summary>
		/// 支付取消
		/// </summary>
		/// <param name="result">Result.</param>
		void PayCancel(PayResult result);
		/// <summary>
		/// 支付失败
		/// </summary>
		/// <param name="result">Result.</param>
		void PayFail(PayResult result);
		/// <summary>
		/// 支付无服务
		/// </summary>
		/// <param name="result">Result.</param>
		void PayNoService(PayResult result);
	}
}
