using UnityEngine;

/// <summary>
/// Short floating message: Show puts the text up and it hides itself after a while, then runs the
/// finish callback if one was given. A new message replaces the one showing.
/// </summary>
public class ToastMessage : MonoBehaviour
{
    public delegate void FinishNotify();

    public UILabel contentLabel;

    private const float SHORT_TIME = 2f;
    private const float LONG_TIME = 3.5f;

    private FinishNotify finishNotify;

    public void Show(string content)
    {
        Show(content, false);
    }

    public void Show(string content, bool isLong)
    {
        Show(content, isLong ? LONG_TIME : SHORT_TIME, null);
    }

    /// <summary>
    /// delayTime is how long the message stays up.
    /// </summary>
    public void Show(string content, float delayTime, FinishNotify onFinish)
    {
        contentLabel.text = content;
        finishNotify = onFinish;
        gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", delayTime);
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    void Hide()
    {
        gameObject.SetActive(false);
        FinishNotify notify = finishNotify;
        finishNotify = null;
        if (notify != null)
        {
            notify();
        }
    }
}
