/*
 * Keeps a shadow flat on the ground under the sibling MeshWithAnim transform. Each LateUpdate it
 * copies that mesh's world position plus its own starting local offset, sets the height to 0.01,
 * and turns only with the mesh's yaw. With hideInGhostMode set, its renderer is hidden while an
 * invisible-state buff exists. Without the sibling it warns and disables itself.
 */
using UnityEngine;

public class yyVechileShadow : MonoBehaviour
{
    public bool hideInGhostMode = false;

    private Transform mSelfTrans;
    private Transform mParentTrans;
    private Transform mMeshWithAnimTrans;
    private Renderer mRenderer;
    private Vector3 originPos;

    void Start()
    {
        mSelfTrans = transform;

        mParentTrans = mSelfTrans.parent;

        mMeshWithAnimTrans = mParentTrans.FindChild("MeshWithAnim");

        mRenderer = renderer;

        originPos = mSelfTrans.localPosition;

        if (mMeshWithAnimTrans == null)
        {
            RaceDebug.LogWarning(string.Format("Warning: {0} can't link to MeshWithAnim in {1}"
                                            , this.GetType().Name
                                            , gameObject.name));
            this.enabled = false;
        }
    }

    /// <summary>
    /// Runs after Update, so it follows the mesh's position for the current frame.
    /// </summary>
    void LateUpdate()
    {
        if (mMeshWithAnimTrans == null)
        {
            RaceDebug.LogWarning(string.Format("Warning: {0} does not link to MeshWithAnim in {1}"
                                            , this.GetType().Name
                                            , gameObject.name));
            this.enabled = false;
            return;
        }

        // The starting local offset is added in world space. It is not rotated with the mesh.
        Vector3 curPos = mMeshWithAnimTrans.position + originPos;
        curPos.y = 0.01f;

        mSelfTrans.position = curPos;

        Vector3 curRot = mMeshWithAnimTrans.eulerAngles;
        // Pitch and roll are dropped so the shadow stays flat while the car tilts.
        mSelfTrans.eulerAngles = new Vector3(0.0f, curRot.y, 0.0f);

        if (hideInGhostMode && yyBuffManager.instance)
        {
            mRenderer.enabled = !(yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InInvisibleState));
        }
    }
}
