using UnityEngine;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.Drop
{
    /// <summary>
    /// 地上的试用武器：主角碰到时换上它
    /// </summary>
    public class DropWeapon : MonoBehaviour
    {
        public int dataId;

        /// <summary>
        /// Only the collider of the current scene's player counts; every other collider is ignored.
        /// On a match, dataId goes to the scene and this object is destroyed.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            GameScene scene = SceneManager.Instance.CurrentSence;
            if (scene.Player != null && other.gameObject == scene.Player.gameObject)
            {
                scene.TryWeaponDrop(dataId);
                Destroy(gameObject);
            }
        }
    }
}
