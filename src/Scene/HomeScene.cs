/*
 * Home scene. The constructor sets the scene type, creates a camera object and shows the home info
 * window. Dispose destroys that camera object before the base cleanup.
 */
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.CameraControll;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 主城场景: 主城摄像机和信息栏
    /// </summary>
    public class HomeScene : GameScene
    {
        public HomeCameraControll mHomeCameraControll;

        public HomeScene()
        {
            this._sceneType = BrateLix.Scene.SceneType.SceneHome;
            // Creating the object is what brings the camera into the scene. Dispose must destroy
            // it.
            this.mHomeCameraControll = new GameObject("HomeCamera").AddComponent<HomeCameraControll>();
            this.ShowWindow("HomeInfoWindow");
        }

        public override void Dispose()
        {
            GameObject.Destroy(this.mHomeCameraControll.gameObject);
            base.Dispose();
        }
    }
}
