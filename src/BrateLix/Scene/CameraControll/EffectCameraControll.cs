using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 特效摄像机: 挂在主摄像机上，特效画面由它渲染
    /// </summary>
    public class EffectCameraControll : MonoBehaviour
    {
    }
}
