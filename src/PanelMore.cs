/*
 * Shows the "more" side menu and its badge dots for sign-in, mail, lottery and tasks, with a
 * combined badge lit when any of them is. Update polls the data managers every 15 frames and each
 * check both sets its own dot and returns whether it is lit. The expand button slides the menu in
 * and out by swapping the tween's endpoints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelMore : MonoBehaviour
{

    public GameObject mailTips;
    public GameObject signInTips;
    public GameObject moreTips;
    public GameObject lotteryTip;
    public GameObject expandBtn;
    public GameObject taskTip;

    public TweenPosition animPosition;

    /// <summary>
    /// Cached from the task and achievement managers on each poll in isTaskTip.
    /// </summary>
    private List<TaskItem> taskList;
    private List<TaskItem> achList;

    void Awake(){
        try {
            // The expand button is the only listener registered; an exception is logged rather
            // than thrown.
            UIEventListener.Get (expandBtn.gameObject).onClick = ExpandClick;
        } catch (Exception e) {
            RaceDebug.LogWarning (e.Message + "\n" + e.StackTrace);
        }
    }

    private void ExpandClick(GameObject go){
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // An exact x of 0 is treated as the closed state and slides the menu to -378; any other
        // position reverses the last slide.
        if (animPosition.transform.localPosition.x == 0) {

            animPosition.from = Vector3.zero;
            animPosition.to = new Vector3(-378, 0, 0);
            animPosition.ResetToBeginning();
            animPosition.PlayForward();
        } else {
            // Swapping from and to makes each click play the opposite direction, for example after
            // 0 → -378 the next click plays -378 → 0.
            Vector3 temp = animPosition.from;
            animPosition.from = animPosition.to;
            animPosition.to = temp;
            animPosition.ResetToBeginning();
            animPosition.PlayForward();
        }

    }

    void Update(){
        // Runs the checks only on frames whose count is a multiple of 15, which is four times a
        // second at 60 fps.
        if (Time.frameCount % 15 != 0) return;
        // These calls refresh each individual dot; the condition below calls the checks again with
        // short-circuit OR, so it can stop at the first lit one.
        isSignInTips();
        isMailTips ();
        SetLotterTip ();
        isTaskTip ();
        if (isSignInTips() || isMailTips() || IsLotteryTip() || isTaskTip()) {
            moreTips.SetActive(true);
        } else {
            moreTips.SetActive(false);
        }
    }

    private bool IsLotteryTip(){
        // A lottery is counted as free when either the first diamond or the first gold lottery is
        // free.
        return LotteryDataManager.diamondLottery1.isFree || LotteryDataManager.goldLottery1.isFree;
    }

    private void SetLotterTip(){
        if (IsLotteryTip ()) {
            if (lotteryTip) {
                lotteryTip.SetActive (true);
            }
        } else {
            if (lotteryTip) {
                lotteryTip.SetActive (false);
            }
        }
    }

    private bool isMailTips(){
        try {
            // Any mail in the list lights the dot; a null list counts as empty.
            if (MailDataManager.mailList != null && MailDataManager.mailList.Count > 0) {
                mailTips.SetActive (true);
                return true;
            } else {
                mailTips.SetActive (false);
                return false;
            }
        } catch (Exception e) {
            RaceDebug.LogWarning ("SetMailTip error! " + e.StackTrace);
            return false;
        }
    }
    private bool isSignInTips(){
        try {
            // The dot is lit only when the sign-in state equals 0.
            if (SignInDataManager.signInIState == 0) {
                signInTips.SetActive (true);
                return true;
            } else {
                signInTips.SetActive (false);
                return false;
            }
        } catch (Exception e) {
            RaceDebug.LogWarning ("SetSignInTip error! " + e.StackTrace);
            return false;
        }
    }

    private bool isTaskTip(){
        try {
            // Both managers re-check their tasks before the lists are read, so the dot reflects
            // current progress.
            TaskDataManager.CheckTask ();
            AchDataManager.CheckTask ();
            taskList = TaskDataManager.taskList;
            achList = AchDataManager.achList;
            if ((taskList == null || taskList.Count <= 0) && (achList == null || achList.Count <= 0)) {
                taskTip.SetActive (false);
                return false;
            } else {
                // The dot is lit as soon as any task or achievement can be claimed; lists that
                // exist but hold nothing claimable fall through to the hidden state.
                if (taskList != null) foreach (TaskItem item in taskList) {
                    if (item.state == TaskItem.TaskState.CanGet) {
                        taskTip.SetActive (true);
                        return true;
                    }
                }
                if (achList != null) foreach (TaskItem item in achList) {
                    if (item.state == TaskItem.TaskState.CanGet) {
                        taskTip.SetActive (true);
                        return true;
                    }
                }
            }
            taskTip.SetActive (false);
            return false;
        } catch (Exception e) {
            // On any exception the dot is hidden and the check reports false.
            taskTip.SetActive (false);
            RaceDebug.LogWarning ("SetMailTip error! " + e.StackTrace);
            return false;
        }
    }

    public void Hide(){
        gameObject.SetActive (false);
    }
    public void Show(){
        gameObject.SetActive (true);
    }
}
