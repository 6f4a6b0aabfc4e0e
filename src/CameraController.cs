/*
 * Keeps the camera following the player during the game scene, and can put it back at the origin.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private const int CAMERA_POS_Z = -10;

    [SerializeField] Player mPlayer;
    [SerializeField] Camera mCamera;


    private void LateUpdate()
    {
        if (SceneInfo.mSceneId == Common.SceneId.Game && !SceneInfo.mIsChangeScene && CameraInfo.mIsTrackPlayer) {
            // With orthographic size 5, the center sits 2.5 below the player, so the player shows
            // three quarters up the view.
            this.transform.position = new Vector3(mPlayer.transform.position.x, mPlayer.transform.position.y - mCamera.orthographicSize / 2f, CAMERA_POS_Z);
        }
    }
    public void ResetCameraPos() {
        this.transform.position = new Vector3(0, 0, CAMERA_POS_Z);
    }
}
