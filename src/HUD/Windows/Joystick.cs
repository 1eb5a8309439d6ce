/*
 * Turns NGUI touch input into commands for the current scene's player. Drag deltas on the move
 * stick add up into an offset, and each drag sends that offset to PlayerMoveController as an x/z
 * direction. Releasing the move stick sends a zero vector. While the fire stick is held, Update
 * sends an angle to AttackController every frame, and releasing it sends the stop value. The skill
 * buttons call OnSkill, and a cooldown starts only when the controller accepts the skill. The
 * temporary button is wired only by TryTempSkill, and the reload button only raises
 * ResetClipDelegateEvent.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.Characters.Player;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Raised by the reload button. The joystick only invokes it; listeners are attached from
    /// outside.
    /// </summary>
    public delegate void ResetClipDelegateEvent();

    /// <summary>
    /// 摇杆：移动摇杆、射击摇杆（按住射击，松开停火）、换弹夹按钮、技能按钮、子弹数
    /// </summary>
    public class Joystick : BaseWindow
    {
        public GameObject moveStick;
        public GameObject fireStick;
        public GameObject btnReload;
        public UILabel labBullet;
        public SkillButton[] skillBtns;
        public SkillButton tempSkillBtn;
        /// <summary>
        /// Null when nothing is attached, so OnReload checks it before calling.
        /// </summary>
        public ResetClipDelegateEvent ResetClipDelegateEvent;

        /// <summary>
        /// Sum of the drag deltas since the last release. It is cleared only on release, so its
        /// length grows with drag distance and goes to the move controller as is.
        /// </summary>
        private Vector2 moveOffset;
        /// <summary>
        /// Cleared on both press and release, so each hold measures its angle from a fresh drag.
        /// </summary>
        private Vector2 fireOffset;
        /// <summary>
        /// True only between a press and a release of the fire stick; Update reads it every frame.
        /// </summary>
        private bool isFire;

        public override void Initialize()
        {
            base.Initialize();
            UIEventListener.Get(moveStick).onDrag = OnMoveDrag;
            UIEventListener.Get(moveStick).onPress = OnMovePress;
            UIEventListener.Get(fireStick).onDrag = OnFireDrag;
            UIEventListener.Get(fireStick).onPress = OnFirePress;
            UIEventListener.Get(btnReload).onClick = OnReload;
            // Each fixed skill button gets OnSkill. tempSkillBtn gets no handler here.
            foreach (SkillButton btn in skillBtns)
            {
                btn.DoAttackActionDelegateEvent = OnSkill;
            }
        }

        private PlayerCharacter Player
        {
            // Looked up again on every access and cast with as. The result is null when the
            // scene's player is not a PlayerCharacter, so every caller checks for null.
            get { return SceneManager.Instance.CurrentSence.Player as PlayerCharacter; }
        }

        private void OnMoveDrag(GameObject go, Vector2 delta)
        {
            // Example: drags of (3,0) then (2,4) give an offset of (5,4), which is sent as
            // (5,0,4).
            moveOffset += delta;
            Move();
        }

        private void OnMovePress(GameObject go, bool isPress)
        {
            // Pressing does nothing. Only the release zeroes the offset and sends a zero vector,
            // so the player stops.
            if (!isPress)
            {
                moveOffset = Vector2.zero;
                Move();
            }
        }

        private void Move()
        {
            if (Player != null)
            {
                // Screen y becomes world z; world y is always 0.
                Player.GetComponent<PlayerMoveController>().Move(new Vector3(moveOffset.x, 0, moveOffset.y));
            }
        }

        private void OnFireDrag(GameObject go, Vector2 delta)
        {
            fireOffset += delta;
        }

        private void OnFirePress(GameObject go, bool isPress)
        {
            isFire = isPress;
            fireOffset = Vector2.zero;
            if (isPress)
            {
                // The target search runs once, when the press begins; later frames only send
                // angles.
                DelegateWeapon.Instance.FindTarget();
            }
            else
            {
                // The stop value replaces an angle, so the attack controller gets one final call
                // after the last Update angle.
                Fire(TileUtil.STOP_ATTACK);
            }
        }

        /// <summary>
        /// 按住射击摇杆时每帧开火，角度来自拖动方向
        /// </summary>
        private void Update()
        {
            if (isFire)
            {
                // Atan2(x, y) measures from +y toward +x: (0,1) gives 0, (1,0) gives 90 and (0,-1)
                // gives 180. Before any drag the offset is zero and Atan2(0,0) gives 0.
                Fire(Mathf.Atan2(fireOffset.x, fireOffset.y) * Mathf.Rad2Deg);
            }
        }

        private void Fire(float angle)
        {
            if (Player != null)
            {
                Player.GetComponent<AttackController>().Fire(angle);
            }
        }

        private void OnReload(GameObject go)
        {
            if (ResetClipDelegateEvent != null)
            {
                ResetClipDelegateEvent();
            }
        }

        private void OnSkill(SkillButton btn)
        {
            // UseSkill returns false when attack input is locked or the player is unloaded. In
            // that case no cooldown starts, so the button stays usable.
            if (Player != null && Player.GetComponent<AttackController>().UseSkill(btn.skillVo.skill_id, btn.skillVo.level))
            {
                LevelVo levelVo = SkillManager.Instance.GetLevelVo(btn.skillVo, btn.skillVo.level);
                // If there is no level data, the cooldown is 0 and the button is ready again at
                // once.
                btn.StartCD(levelVo != null ? levelVo.cd : 0);
            }
        }

        /// <summary>
        /// 试用技能：临时技能按钮（1 级），用一次后收起
        /// </summary>
        public void TryTempSkill(int skillId)
        {
            // The level is set to 1 on the object that Clone returns, not on the one SkillManager
            // handed back.
            SkillVo vo = SkillManager.Instance.GetSkillVOByTypeId(skillId).Clone();
            vo.level = 1;
            tempSkillBtn.SetSkill(vo);
            // Each call replaces the previous temporary skill and its handler.
            tempSkillBtn.DoAttackActionDelegateEvent = OnTempSkill;
        }

        private void OnTempSkill(SkillButton btn)
        {
            if (Player != null && Player.GetComponent<AttackController>().UseSkill(btn.skillVo.skill_id, btn.skillVo.level))
            {
                // SetSkill(null) hides the button, so the temporary skill is gone after one
                // accepted use.
                btn.SetSkill(null);
            }
        }

        public void UpdateBulletInfo(string text)
        {
            labBullet.text = text;
        }

        public void HideCD()
        {
            foreach (SkillButton btn in skillBtns)
            {
                // A cooldown of 0 sets the end time to now, which hides the countdown label and
                // unlocks the button.
                btn.StartCD(0);
            }
        }

        /// <summary>
        /// 技能按钮换成角色已装备的主动技能
        /// </summary>
        public void ResetSkill()
        {
            for (int i = 0; i < skillBtns.Length; i++)
            {
                // Buttons past the number of equipped ids are hidden. Example: with 3 buttons and
                // 2 ids, the third button gets null.
                int count = SkillManager.Instance.ZDSkillIds.Count;
                skillBtns[i].SetSkill(i < count ? SkillManager.Instance.GetPlayerSkillById(SkillManager.Instance.ZDSkillIds[i]) : null);
            }
        }
    }
}
