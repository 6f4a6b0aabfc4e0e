/*
 * Static tracking switch read by CameraController each frame, plus a shortcut that resets the
 * camera position.
 */
using UnityEngine;

static class CameraInfo
{
    // Object
    static CameraController mCameraController;

    // Variable
    public static bool mIsTrackPlayer { get; private set; }

    // Method
    static CameraInfo() {
        // This runs on first use of any member, so tracking starts on.
        mCameraController = GameObject.Find("Main Camera").GetComponent<CameraController>();
        mIsTrackPlayer = true;
    }
    public static void CameraTrackOn() {
        mIsTrackPlayer = true;
    }
    public static void CameraTrackOff() {
        mIsTrackPlayer = false;
    }
    public static void ResetCameraPos() {
        mCameraController.ResetCameraPos();
    }
}
