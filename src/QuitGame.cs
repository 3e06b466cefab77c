/// <summary>
/// Links Android key and exit events to a quit flow while the component is enabled. The back key
/// opens a confirmation dialog unless OSHelper.ExitGame handles the exit itself; confirming the
/// dialog calls OSHelper.OnGameExit and then quits the application.
/// </summary>
public class QuitGame : UnityEngine.MonoBehaviour {
    //android temp
    public  static int      flag = 1;

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps each handler registered once, only
    /// while the component is active.
    /// </summary>
    private void OnEnable() {
        //android
        AndroidMessage.onBackKeyUp  += ShowExitDialog;
        AndroidMessage.onHomeKeyUp  += OnHomeKeyUp;
        AndroidMessage.OnGameExit += Quit;
    }

    private void OnDisable() {
        //android
        AndroidMessage.onBackKeyUp   -= ShowExitDialog;
        AndroidMessage.onHomeKeyUp   -= OnHomeKeyUp;
        AndroidMessage.OnGameExit -= Quit;
    }

    // for android
    public void OnPause() {
        ShowExitDialog();
    }

    // show exit message box
    public void ShowExitDialog() {
        // A true result means the platform handled the exit, so no dialog is shown.
        if (OSHelper.ExitGame()) return;

        var messageBox = GaragePanels.instance.messageBox;

        messageBox.content      = "确定退出游戏吗？";
        messageBox.okButtonTxt  = "确  定";

        // The cancel button is shown so the player can back out.
        NGUITools.SetActive(messageBox.cancelButton.gameObject, true);

        messageBox.Show();

        // This runs after Show so it replaces the dialog's default OK handler.
        messageBox.SetOkClick(QuitGameClick);
    }

    /// <summary>
    /// Quit game
    /// </summary>
    public  void Quit() {
        // The platform is notified before the application quits.
        OSHelper.OnGameExit();
        UnityEngine.Application.Quit();
    }

    public void QuitGameClick(UnityEngine.GameObject go) {
        Quit();
    }

    // android home key press
    public void OnHomeKeyUp() {
    }



}
