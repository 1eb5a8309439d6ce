/*
 * Skill button that keeps its own cooldown as an absolute end time. A click goes through only when
 * a skill is set, the cooldown is over and a handler exists. Update shows the whole seconds left,
 * rounded up.
 */
using UnityEngine;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 技能按钮：冷却中不能点
    /// </summary>
    public class SkillButton : MonoBehaviour
    {
        public UISprite icon;
        public UILabel labCD;
        public SkillVo skillVo;
        public DoAttackActionDelegateEvent DoAttackActionDelegateEvent;

        /// <summary>
        /// Compared with Time.time. The default of 0 means a new button is ready at once.
        /// </summary>
        private float cdEnd;

        private void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClick;
        }

        private void OnClick(GameObject go)
        {
            if (skillVo != null && Time.time >= cdEnd && DoAttackActionDelegateEvent != null)
            {
                DoAttackActionDelegateEvent(this);
            }
        }

        public void SetSkill(SkillVo vo)
        {
            skillVo = vo;
            // A null skill hides the whole button, which is how the temporary button is removed
            // after use.
            gameObject.SetActive(vo != null);
            if (vo != null)
            {
                icon.spriteName = vo.icon;
            }
        }

        public void StartCD(float cd)
        {
            cdEnd = Time.time + cd;
            // Update is called at once so the label reflects the new cooldown immediately instead
            // of waiting for the next frame.
            Update();
        }

        private void Update()
        {
            labCD.gameObject.SetActive(Time.time < cdEnd);
            if (Time.time < cdEnd)
            {
                // Rounded up: 2.1 s left shows "3", and 0.2 s left shows "1".
                labCD.text = Mathf.CeilToInt(cdEnd - Time.time).ToString();
            }
        }
    }
}
