/*
 * Boss monster. After the normal monster setup, it tells DelegateFuben the boss has appeared and
 * turns on the scene's boss effect.
 */
using BrateLix.Scene;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    /// <summary>
    /// Boss: 出场时播放登场动画
    /// </summary>
    public class RugbyBoss : MonsterCharacter
    {
        public override void Start()
        {
            base.Start();
            DelegateFuben.Instance.BossAppear(true);
            SceneManager.Instance.CurrentSence.ShowBossEffect(true);
        }
    }
}
