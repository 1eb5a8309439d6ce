/*
 * Boss health label that reads the boss's hp each frame and hides itself once hp reaches zero.
 */
using UnityEngine;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// BOSS血条，跟随BOSS血量，死亡后隐藏
    /// </summary>
    public class BossInfoBar : MonoBehaviour
    {
        public UILabel labName;
        public UILabel labHp;
        private MonsterVo bossVo;
        private int maxHp;

        public void Show(MonsterVo vo)
        {
            bossVo = vo;
            // Max is taken from hp at Show time, so a boss already hurt shows that value as its
            // max.
            maxHp = vo.hp;
            labName.text = vo.name;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            // Clamped so overkill shows 0: hp -15 with max 500 shows "0/500". Show has to run
            // before the first Update.
            labHp.text = Mathf.Max(0, bossVo.hp) + "/" + maxHp;
            if (bossVo.hp <= 0)
            {
                // Inactive objects get no Update, so this also stops the polling.
                gameObject.SetActive(false);
            }
        }
    }
}
