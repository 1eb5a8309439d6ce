using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 主角的摄像机控制
    /// </summary>
    public class CameraController : MonoBehaviour
    {
    }
}
