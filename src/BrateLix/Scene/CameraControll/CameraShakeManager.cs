/*
 * Holds the camera transform that screen shakes act on. SetCamera stores it in the shared
 * instance, created on first access, and readers take it from cameraTr.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 震屏: 记下要震的摄像机
    /// </summary>
    public class CameraShakeManager
    {
        private static CameraShakeManager _instance;

        public static CameraShakeManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CameraShakeManager();
                }
                return _instance;
            }
        }

        public Transform cameraTr;

        public void SetCamera(Transform cameraTr)
        {
            this.cameraTr = cameraTr;
        }
    }
}
