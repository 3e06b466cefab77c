/*
 * Switches among the yyRaceCameraV2 components on this GameObject by keeping exactly one enabled.
 * Awake collects them, configures the first three, subscribes to NormalRaceInfo.NeedChangeCamera
 * and activates index 0. After that, the active camera changes when that event supplies a camera
 * type, which is matched against each component's cameraType, or when the C key cycles to the next
 * index. OnDestroy removes the subscription.
 */
using UnityEngine;
/// <summary>
/// 摄像机视角分为3个<br />
/// A A、A B、A C三组动画支撑<br />
/// B Game_Camera_A、Game_Camera_B、Game_Camera_C三组动画支撑<br />
/// C 采用yyRaceCameraV2处理
/// </summary>
public class yyRaceCameraSwitch : MonoBehaviour {

    private int curCameraIndex;

    private yyRaceCameraV2[] cameras;

    /// <summary>
    /// Sized for 3 cameras with 19 values each; nothing reads or writes it.
    /// </summary>
    public float[,] camerasAttr = new float[3, 19];

    void Awake() {
        cameras = GetComponents<yyRaceCameraV2>();
        if (cameras == null || cameras.Length <= 0) {
            RaceDebug.LogWarning("yyRaceCameraSwitch::Start() no camera found");
            // Returning here skips the event subscription and leaves every camera's enabled state
            // as authored.
            return;
        }
        NormalRaceInfo.NeedChangeCamera += OnNeedChangeCamera;

        // Configures up to 3 yyRaceCameraV2 components, the first 3 when there are more.
        InitCameraAttr();

        // Enabling index 0 disables all the others, so the race starts on the first component
        // regardless of editor settings.
        SwitchTo(0);
    }

    void OnDestroy() {
        NormalRaceInfo.NeedChangeCamera -= OnNeedChangeCamera;
    }

    public void SwitchTo(int index) {
        if (cameras == null) {
            return;
        }

        // An invalid index is rejected before anything is disabled, so the current camera stays
        // active.
        if (index < 0 || index >= cameras.Length) {
            RaceDebug.LogWarning(string.Format("Warning: yyRaceCameraSwitch::SwitchTo(int index), index out of range, index={0}, camera count={1}", index, cameras.Length));
            return;
        }

        foreach (var cam in cameras) {
            cam.enabled = false;
        }

        cameras[index].enabled = true;
        // The index is recorded only after a successful switch, and SwitchToNext steps from this
        // value.
        curCameraIndex = index;
    }

    private void InitCameraAttr() {
        for (int i = 0; i < 3 && i < cameras.Length; i++) {
            RaceDesignTimeConfig.LoadCameraConfig(cameras[i], i);
        }

    }

    private int GetIndexOfCameraType(CameraType camType) {
        if (cameras == null || cameras.Length <= 0) {
            return -1;
        }

        for (int i = 0; i < cameras.Length; i++) {
            // When several components share a type, the first match in component order wins.
            if (cameras[i] != null && cameras[i].cameraType == camType) {
                return i;
            }
        }

        return -1;

    }

    /// <summary>
    /// 获取指定摄像机类型对应的序号（采用v1版本匹配方法）<br />
    /// parameter：camType摄像机类型<br />
    /// return：序号，未找到返回-1
    /// </summary>
    /// <param name="camType"></param>
    /// <returns></returns>
    private int GetIndexOfCameraTypeV1(CameraType camType) {
        if (cameras == null || cameras.Length <= 0) {
            return -1;
        }

        string cameraName = "Unkown";
        switch (camType) {
            case CameraType.A:
                cameraName = "CameraA";
                break;
            case CameraType.B:
                cameraName = "CameraB";
                break;
            case CameraType.C:
                cameraName = "CameraC";
                break;
        }

        for (int i = 0; i < cameras.Length; i++) {
            if (cameraName.Equals(cameras[i].cameraName)) {
                return i;
            }
        }

        return -1;
    }

    private void OnNeedChangeCamera(CameraType camType) {
        int index = GetIndexOfCameraType(camType);
        // An unknown type leaves the current camera unchanged.
        if (index < 0) {
            RaceDebug.LogWarning(string.Format("Warning: can't find camera with type={0}", camType));
            return;
        }

        SwitchTo(index);
    }

    private void SwitchToNext() {
        if (cameras == null || cameras.Length <= 0) {
            return;
        }

        int index = curCameraIndex + 1;
        // The index wraps around: with 3 cameras, index 2 moves to 0.
        if (index >= cameras.Length) {
            index = 0;
        }

        SwitchTo(index);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.C)) {
            SwitchToNext();
        }
    }

}
