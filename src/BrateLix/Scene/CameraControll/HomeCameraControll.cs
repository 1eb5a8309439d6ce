/*
 * Ties the home camera's drag flag to the component's enabled state: enabling sets canDrag and
 * disabling clears it.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 主城摄像机的拖动：窗口打开时关掉（OnDisable），关闭时恢复（OnEnable）
    /// </summary>
    public class HomeCameraControll : MonoBehaviour
    {
        public bool canDrag = true;

        public void OnEnable()
        {
            canDrag = true;
        }

        public void OnDisable()
        {
            canDrag = false;
        }
    }
}
