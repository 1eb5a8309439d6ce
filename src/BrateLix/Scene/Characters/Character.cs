/*
 * Base behaviour for every character in a scene. Awake caches the transform, creates two
 * SkillAction instances and adds a CharacterTran linked back to this character, and Update
 * advances both actions each frame. Damage flows from DoAttack to OnBeHiter, then to OnBleed,
 * which sets hp from the hit result, shows a floating number and calls OnDie at zero. Movement,
 * firing and input hooks are mostly empty virtuals for subclasses to fill.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.Resources;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Scene.Flight;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 场景里的角色：玩家、其他玩家、怪物、道具、NPC 的基类
    /// </summary>
    public class Character : MonoBehaviour
    {
        public Transform tr;
        public Transform gunTrans;
        public Color nickNameColor = Color.white;
        public int Id;
        public string NickName;
        public CharacterType CharacterType;
        public bool isEnmeny;
        public bool isShowBirth;
        public bool isInFire;
        public bool isSkilling;

        protected LiveThingVo _dataVo;
        /// <summary>
        /// Not assigned in this class; DoMove and StopMove call it, so a subclass must set it
        /// before either runs, including before OnDie.
        /// </summary>
        protected internal CharacterAnimationCtrl _animationContrl;
        protected SkillAction _skillAct;
        protected SkillAction _skillHit;
        protected CharacterWeapon _currentWeapon;
        protected int _enmenyLayer;
        protected string _enmenyTag;
        protected BuffEffectVO _buffEffectVO;
        protected bool _isDeath;
        protected bool _isBirth;

        public bool IsDeath
        {
            get { return _isDeath; }
        }

        /** 出生动画中 **/
        public bool IsBirth
        {
            get { return _isBirth; }
        }

        public int EnmenyLayer
        {
            get { return _enmenyLayer; }
            set { _enmenyLayer = value; }
        }

        public string EnmenyTag
        {
            get { return _enmenyTag; }
            set { _enmenyTag = value; }
        }

        public virtual float moveSpeed
        {
            // moveSpeed defaults to baseSpeed, which is 0 here, so DoMove moves nothing unless a
            // subclass overrides one of them.
            get { return baseSpeed; }
        }

        public virtual float baseSpeed
        {
            get { return 0; }
        }

        public virtual LiveThingVo DataVo
        {
            get { return _dataVo; }
            set { _dataVo = value; }
        }

        public virtual void Awake()
        {
            // tr is valid only after Awake; SetPosition, LookTo, DoMove and the effect helpers all
            // use it.
            tr = this.transform;
            _skillAct = new SkillAction(this);
            _skillHit = new SkillAction(this);
            // The added component points back to this character, so the character can be reached
            // from its GameObject through that component.
            this.gameObject.AddComponent<CharacterTran>().character = this;
        }

        public virtual void Start()
        {
        }

        protected virtual void Update()
        {
            _skillAct.Update();
            _skillHit.Update();
        }

        public T AddState<T>() where T : Component
        {
            return this.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// 换武器：武器类型 100 为没有枪
        /// </summary>
        public virtual void SwitchWeapon(int id)
        {
            // Each switch creates a new CharacterWeapon holding only the type, then InitWeaponData
            // lets subclasses fill in the rest.
            _currentWeapon = new CharacterWeapon();
            _currentWeapon.type = id;
            InitWeaponData();
        }

        public virtual void InitWeaponData()
        {
        }

        public virtual void AddBuffer(SkillVo skillVO)
        {
            GetEffectMsg(skillVO);
            // When GetEffectMsg leaves _buffEffectVO null, no effect is spawned.
            if (_buffEffectVO != null)
            {
                // The effect is spawned at the character and parented to it so it follows the
                // character.
                ResourcesManager.Instance.InstantiateEffect(_buffEffectVO.effect, tr.position).transform.parent = tr;
            }
        }

        protected virtual void GetEffectMsg(SkillVo skillVO)
        {
            _buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, skillVO.level);
        }

        /// <summary>
        /// 放技能：技能动作打中范围内的敌人，带 buff 的技能加上 buff
        /// </summary>
        public virtual void UseSkill(int skillId, int level)
        {
            isSkilling = true;
            _skillAct.UseSkill(skillId);
            SkillVo vo = SkillManager.Instance.GetSkillVOByTypeId(skillId);
            // The skill action always starts; only skills that SkillManager knows and whose
            // buffEffect is non-zero also add a buff.
            if (vo != null && vo.buffEffect != 0)
            {
                AddBuffer(vo);
            }
        }

        /// <summary>
        /// 被击中
        /// </summary>
        public virtual void OnBeHiter(SkillVo skillvo, HitedVo hitedVo)
        {
            // Hits on a dead character, or on one with no data, are ignored, so a hit after death
            // cannot call OnDie a second time.
            if (_isDeath || _dataVo == null)
            {
                return;
            }
            OnBleed(hitedVo);
        }

        public virtual void OnBleed(HitedVo hitedVo)
        {
            OnBleed(hitedVo, true);
        }

        /// <summary>
        /// 扣血，血量为 0 时死亡
        /// </summary>
        public virtual void OnBleed(HitedVo hitedVo, bool isShowNum)
        {
            // hp is set from the hit's hitedhp rather than reduced by damage, and damage is only
            // displayed. Negative values clamp to 0, e.g. hitedhp -5 gives hp 0 and then OnDie.
            _dataVo.hp = Mathf.Max(hitedVo.hitedhp, 0);
            if (isShowNum)
            {
                ShowHUDText("-" + hitedVo.damage, Color.red);
            }
            if (_dataVo.hp == 0)
            {
                OnDie();
            }
        }

        public virtual void OnDie()
        {
            _isDeath = true;
            isInFire = false;
            _skillAct.Stop();
            StopMove();
        }

        public virtual void LookTo(Vector3 point)
        {
            // Flattening y to the character's own height makes it turn only around the vertical
            // axis.
            point.y = tr.position.y;
            tr.LookAt(point);
        }

        public virtual void OnFire(float rote) { }
        public virtual void CurBullet() { }
        public virtual void OnStopMove() { }
        public virtual void LockMove(bool isLock, Vector3 newPosition) { }
        public virtual void LockPlayerInput(InputType value) { }
        public virtual void UnLockPlayerInput(InputType value) { }
        public virtual void ShowProgressBar(bool isShow) { }

        public virtual void DoMove(Vector3 target)
        {
            Vector3 dir = target - tr.position;
            // Only horizontal distance counts. The step is moveSpeed times the frame time along
            // the normalized direction, and when already at the target the zero vector normalizes
            // to zero, so nothing moves.
            dir.y = 0;
            tr.position += dir.normalized * moveSpeed * Time.deltaTime;
            LookTo(target);
            _animationContrl.Move(MOVE_TYPE.RUN);
        }

        public virtual void StopMove()
        {
            _animationContrl.StopMove();
        }

        /// <summary>
        /// 打攻击距离内最近的敌人
        /// </summary>
        public virtual void DoAttack()
        {
            // The search radius is att_distan plus 0.5, limited to the enemy layer and tag; e.g.
            // att_distan 2 searches within 2.5 units.
            Character target = SkillAction.Nearest(tr.position, _dataVo.att_distan + 0.5f, _enmenyLayer, _enmenyTag);
            if (target != null)
            {
                _animationContrl.Attacking = true;
                // A null skill is passed, which OnBeHiter in this class does not read.
                target.OnBeHiter(null, FightCalculate.Damage(this, target, 100));
            }
        }

        public virtual void StopAttack() { }

        public virtual bool isVip()
        {
            return false;
        }

        protected virtual void StopFire()
        {
            isInFire = false;
        }

        /// <summary>
        /// 换弹夹结束
        /// </summary>
        public virtual void ResetClip()
        {
            // Ending a reload stops the current skill action.
            _skillAct.Stop();
        }

        public virtual void SetPosition(Vector3 newPosition)
        {
            tr.position = newPosition;
        }

        /// <summary>
        /// 头顶飘字
        /// </summary>
        public void ShowHUDText(string text, Color color)
        {
            // The text object is created under the UI root and destroyed one second later; its
            // position is not set here.
            GameObject go = ResourcesManager.Instance.InstantiateHUDObject("HUDText");
            UILabel label = go.GetComponent<UILabel>();
            label.text = text;
            label.color = color;
            GameObject.Destroy(go, 1f);
        }

        /// <summary>
        /// 用指定的提示预设飘字
        /// </summary>
        public void ShowPText(string text, string prefab)
        {
            GameObject go = ResourcesManager.Instance.InstantiateHUDObject(prefab);
            // The first UILabel found, which may be on the root itself, gets the text, and the
            // object is removed after 1.5 seconds.
            go.GetComponentsInChildren<UILabel>()[0].text = text;
            GameObject.Destroy(go, 1.5f);
        }

        /// <summary>
        /// 头顶挂件
        /// </summary>
        /** 头顶的UI物体，随角色销毁 **/
        private List<GameObject> _headObjs = new List<GameObject>();

        public void ShowHeadText(GameObject go)
        {
            // Head objects hang under the UI root, not under the character, so Destroy below must
            // remove them explicitly.
            go.transform.parent = HUDManager.mRoot.transform;
            this._headObjs.Add(go);
        }

        public virtual void Destroy()
        {
            foreach (GameObject go in this._headObjs)
            {
                GameObject.Destroy(go);
            }
            // Head objects are destroyed first, then the character's own object; Unity removes
            // both at the end of the frame.
            GameObject.Destroy(this.gameObject);
        }
    }
}
