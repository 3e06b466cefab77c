/*
 * Starts an asynchronous load of the scene named by levelName when this object gets OnClick; an
 * empty name does nothing.
 */
using UnityEngine;

public class LoadLevelAsyncOnClick : MonoBehaviour
{
    public string levelName;   
    
    private void OnClick()
    {
        if (!string.IsNullOrEmpty(levelName))
        {
            Application.LoadLevelAsync(levelName);
        }
    }
}
