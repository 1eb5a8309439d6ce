using UnityEngine;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.Drop
{
    /// <summary>
    /// 地上的试用技能箱：主角碰到时得到临时技能
    /// </summary>
    public class DropSkillBox : MonoBehaviour
    {
        public int dataId;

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
