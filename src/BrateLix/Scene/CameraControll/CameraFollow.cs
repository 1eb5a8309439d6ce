/*
 * Each frame, moves its camera to the target's position plus offset and turns it to look at a
 * point lookAtOffset units above the target. SetPosition(Vector3) only changes the offset, while
 * SetPosition(Transform) sets the target and snaps to it at once.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 摄像机跟随目标，保持区域的偏移，看向目标上方 lookAtOffset 处
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        public Transform target;
        public float lookAtOffset;
        public Vector3 offset;

        public void SetPosition(Vector3 offset)
        {
            this.offset = offset;
        }

        public void SetPosition(Transform target)
        {
            this.target = target;
            this.Follow();
        }

        private void Update()
        {
            // With no target, the camera keeps its last position and rotation.
            if (this.target != null)
            {
                this.Follow();
            }
        }

        private void Follow()
        {
            this.transform.position = this.target.position + this.offset;
            this.transform.LookAt(this.target.position + Vector3.up * this.lookAtOffset);
        }
    }
}
