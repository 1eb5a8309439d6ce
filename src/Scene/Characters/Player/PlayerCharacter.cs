/*
 * Drives the locally controlled player character. Awake sets up physics, collider, camera follow,
 * animation, movement and attack components and a NavMeshAgent, and InitWeaponData then reads the
 * equipped gun from RoleManager to fix skill ids, bullet counts and muzzle offsets. In manual
 * mode, joystick input arrives through OnPlayerMoveByJoy and OnFire/SendFireStatus. In auto-flight
 * mode OnFire and ChangeClipRequest return early, and DoMove/DoAttack steer through the
 * NavMeshAgent, which SetAutoFlight enables only for that mode. Firing, reloading and stopping
 * share the flags isUpGun, isChangeClip, isStoped and isInFire plus the _fireTime timestamp, so
 * their methods must agree on them. Input locks are counted per InputType, so nested lock and
 * unlock calls free an input only when its count returns to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Audio;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Animations;
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Goods;
using BrateLix.Scene.BackPack;

namespace BralaVio.FightCorpse.Scene.Characters.Player
{
	/// <summary>
	/// Starts in auto-flight mode because _isAutoFlight is initialised to true, so manual fire and
	/// reload requests are ignored until SetAutoFlight(false) is called.
	/// </summary>
	public class PlayerCharacter : Character
	{
		
		public Joystick attackPanel;
		
		/// <summary>
		/// Found in the scene during Awake and used only to show the health bar when damage is
		/// taken.
		/// </summary>
		private KillBoldPanel killBold;
		private CameraController cameraController;
		public CharacterMoveState mCharacterMoveState;
		/// <summary>
		/// These three ids and weaponType stay 0 until InitWeaponData reads them from the
		/// WeaponTypeVO of the equipped gun body.
		/// </summary>
		private int weaponSkillId = 0;
		private int upGunId = 0;
		private int weaponType = 0;
		private int changeActId = 0;
		/// <summary>
		/// Muzzle and fire offsets passed to every UseAction call; a silencer part, when found,
		/// overrides the gun body's values.
		/// </summary>
		private Vector3 weaponPos;
		private Vector3 firePos;
		private PlayerMoveController mMoveController;
		private AttackController mAttackController;
		/// <summary>
		/// Lock count per single InputType flag; filled by AddLockValue and drained by
		/// DelLockValue.
		/// </summary>
		Dictionary<InputType, int> mInputLockDic;
		public int curDioLogNPC;
		public int moveToTargetId = 0;

		//时间戳
		private float lastJinZhanTime = 0.0f;

		/// <summary>
		/// Halved while firing or reloading and restored from _baseSpeed when fire stops or a
		/// reload ends after the fire input was released.
		/// </summary>
		float _moveSpeed;


		float _baseSpeed;

		public virtual PlayerAnimationCtrl AnimationContrl
		{
			get
			{
				return (PlayerAnimationCtrl)_animationContrl;
			}
		}
		
		public override float moveSpeed
		{
			get
			{
				return _moveSpeed;
			}
		}
		
		public override float baseSpeed
		{
			get
			{
				return _baseSpeed;
			}
		}

		/// <summary>
		/// Minimum seconds between shots, checked as _bulletSpeed &lt;= Time.time - _fireTime; with
		/// 0.1 and a last shot at 5.0, the next shot is allowed from Time.time 5.1.
		/// </summary>
		float _bulletSpeed;
		float _fireTime;
		/// <summary>
		/// Magazine size: the role's base bullet_num plus the attribute bonus, e.g. 30 + 10 = 40.
		/// </summary>
		int _totalBullet;

		public bool IsReLive = false;

		public bool isLockTarget = false;

		protected Character curTarget;

		public bool isInSkill
		{
			get
			{
				return _skillAct.playing;
			}
		}
	    //表示射击过高频子弹了
		bool shooting;
		//换弹夹
		bool isChangeClip = false;
		//表示停火状态
		bool isStoped = false;
		//是否已经上枪
		bool isUpGun = false;

		private bool _isAutoFlight = true;
		
		public PlayerCharacter()
		{
			nickNameColor = Color.blue;
		}

		/// <summary>
		/// drop and vet3 are shared between OnTriggerEnter and the wait coroutine, so each new
		/// pickup overwrites them.
		/// </summary>
		DropItem drop;
		Vector3 vet3;
		/// <summary>
		/// Set once in OnDie; blocks joystick movement and a second OnDie.
		/// </summary>
		bool isdied = false;
		
		public override void Awake()
		{
			tr = this.transform;

			// Physics is set up before base.Awake; the constraints freeze Y and Z position and all
			// rotation, leaving movement along X in manual mode.
			if(this.GetComponent<Rigidbody>() == null)
			{
				this.gameObject.AddComponent<Rigidbody>();
			}

			this.GetComponent<Rigidbody>().useGravity = true;
			this.GetComponent<Rigidbody>().freezeRotation = true;
            this.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
            this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

			var collider = this.gameObject.GetComponent<CapsuleCollider>();
			// When the capsule is created here in PvP, a second larger capsule is also added. Only
			// the first capsule receives the sizes and frictionless material below.
			if(collider == null)
			{
				collider = this.gameObject.AddComponent<CapsuleCollider>();
				if (FightCalculate.isPvP)
				{
				    var col = this.gameObject.AddComponent<CapsuleCollider>();
				    col.radius = 0.5f;
				    col.height = 1;
				    col.center = new Vector3(0, 0.5f, 0);
				}
			} 
		    collider.radius = 0.2f;
            collider.height = 1.7f;
            collider.center = new Vector3(0.0f, 1, 0.1f);
			collider.material = ResourcesManager.Instance.LoadPhysicMaterial("Frictionless");

			// Bit mask of the Monster layer, e.g. layer 9 gives 1 << 9 = 512.
			_enmenyLayer = 1 << LayerMask.NameToLayer("Monster");
			_enmenyTag = "Monster";
			
			// Assumes a Joystick exists in the scene; its reload button is wired to
			// ChangeClipRequest.
			attackPanel = Joystick.FindObjectOfType<Joystick>();
			attackPanel.ResetClipDelegateEvent = ChangeClipRequest;
			killBold = KillBoldPanel.FindObjectOfType<KillBoldPanel>();
			
			mInputLockDic = new Dictionary<InputType, int>();
			
			base.Awake();
			
			// Snaps the main camera onto the player and makes it follow this transform; needs a
			// CameraFollow component on Camera.main.
			Camera.main.transform.position = this.gameObject.transform.position;
			Camera.main.GetComponent<CameraFollow>().target = this.gameObject.transform;
			Camera.main.GetComponent<CameraFollow>().SetPosition(tr);
			
			_animationContrl = new PlayerAnimationCtrl();
			_animationContrl.Initialize(this);

			mMoveController = this.gameObject.AddComponent<PlayerMoveController>();
			mMoveController.owner = this;

			//待机
			mCharacterMoveState = AddState<CharacterMoveState>();
			mCharacterMoveState.owner = this;
			
			mAttackController = this.gameObject.AddComponent<AttackController>();
			mAttackController.owner = this;
			SetAttackType(AttackType.HalfAuto);
			
			// Registered here and removed in Destroy, so the weapon delegate can retarget through
			// FindAttackTarget while the player lives.
			DelegateWeapon.Instance.AddFindTarget(FindAttackTarget);

			// Speed, acceleration and turning are set only when the agent is created here; an
			// existing agent keeps its own settings.
			navMeshAgent = this.GetComponent<NavMeshAgent>();
			if(navMeshAgent == null)
			{
				navMeshAgent = this.gameObject.AddComponent<NavMeshAgent>();
				navMeshAgent.stoppingDistance = 0;
				navMeshAgent.speed = RoleManager.Instance.roleBaseInfo.speed;
				navMeshAgent.angularSpeed = 360;
				navMeshAgent.acceleration = 80;
			}
		}
		
		public override void InitWeaponData()
		{
			GoodsBasic basicGood = GoodsListManage.Instance.getBasicGood(RoleManager.Instance.roleBaseInfo.gunBodyId);
			weaponType = basicGood.subtype;
			WeaponTypeVO vo = Type2SkillIdManager.Instance.GetVOByType(weaponType);
			
			weaponSkillId = vo.skillid;
			changeActId = vo.changeClipId;
			upGunId = vo.upgunid;
			
			_totalBullet = RoleManager.Instance.roleBaseInfo.bullet_num + RoleManager.Instance.roleBaseInfo.attributeVo.bullet_num;
			
			// When no weapon exists yet, SwitchWeapon copies _totalBullet into the new weapon
			// later.
			if (_currentWeapon != null) 
			{
				_currentWeapon.CurBullet = _totalBullet;
				_currentWeapon.TotalBullet = _totalBullet;
			}
			
			PartVO partVO = basicGood.GetPartById(RoleManager.Instance.roleBaseInfo.gunBodyId);
			if(partVO != null)
			{
				weaponPos = partVO.holePos;
				firePos = partVO.firePos;
			}

			// A mufflerId of 0 means no silencer; otherwise its part data, if found, replaces the
			// gun body's muzzle offsets.
			if(RoleManager.Instance.roleBaseInfo.mufflerId != 0)
			{
				partVO = basicGood.GetPartById(RoleManager.Instance.roleBaseInfo.mufflerId);
				if(partVO != null)
				{
					weaponPos = partVO.holePos;
					firePos = partVO.firePos;
				}
			}

			// Bone path to the gun socket in the rig hierarchy; a missing bone leaves gunTrans
			// null.
			gunTrans = this.transform.FindChild("B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/"
			                                     +"Bip001 R Forearm/Bip001 R Hand/B_gun");

			_moveSpeed = RoleManager.Instance.roleBaseInfo.speed;
			_baseSpeed = RoleManager.Instance.roleBaseInfo.speed;

			_bulletSpeed = RoleManager.Instance.roleBaseInfo.weapon_speed;
			// With _fireTime at 0, the first shot is allowed once Time.time reaches _bulletSpeed.
			_fireTime = 0;

			if(_skillAct != null)
			{
				_skillAct.ResetWeapon();
			}
		}

		/// <summary>
		/// After a revive, DelaySkill is called by name 0.5 seconds later and casts skill 15001 at
		/// level 1.
		/// </summary>
		public override void Start()
		{
			base.Start();
			if(IsReLive)
			{
    			this.Invoke("DelaySkill", 0.5f);
			}
		}

	    private void DelaySkill()
	    {
	        UseSkill(15001, 1);
	    }

		/// <summary>
		/// The setter lets the base store the value first, then adds passive skills and copies the
		/// six anti values from the role info; a null value skips this step.
		/// </summary>
		public override LiveThingVo DataVo
		{
		    get
		    {
		        return _dataVo;
		    }
		    set
			{
				base.DataVo = value;
				if(_dataVo != null)
				{
					_dataVo.AddPassiveSkill(SkillManager.Instance.bdSkills());
				    _dataVo.anti_1 = RoleManager.Instance.roleBaseInfo.tjbq_anti;
				    _dataVo.anti_2 = RoleManager.Instance.roleBaseInfo.wxcfq_anti;
				    _dataVo.anti_3 = RoleManager.Instance.roleBaseInfo.sdq_anti;
				    _dataVo.anti_4 = RoleManager.Instance.roleBaseInfo.qjq_anti;
				    _dataVo.anti_5 = RoleManager.Instance.roleBaseInfo.jjbq_anti;
				    _dataVo.anti_6 = RoleManager.Instance.roleBaseInfo.cfq_anti;
				}
			}
		}

		public override void AddBuffer(BrateLix.Scene.VO.Skill.SkillVo skillVO)
		{
			if(skillVO == null)
			{
				return;
			}
			
			base.AddBuffer(skillVO);	
		}

		/// <summary>
		/// Switching weapons always refills the magazine to _totalBullet and refreshes the bullet
		/// HUD.
		/// </summary>
		public override void SwitchWeapon(int id)
		{
			base.SwitchWeapon(id);
			
			_currentWeapon.CurBullet = _totalBullet;
			_currentWeapon.TotalBullet = _totalBullet;
			
			ShowBulletNum ();
		}
		
		public override void OnBeHiter(SkillVo skillvo, HitedVo hitedVo)
		{
			base.OnBeHiter(skillvo, hitedVo);
			// The health bar updates only for positive damage, so zero-damage hits leave it
			// unchanged.
			if(killBold && hitedVo.damage > 0)
			{
				killBold.ShowBlood(_dataVo.hp, _dataVo.maxHp);
			}
		}
		
		/// <summary>
		/// Each joystick move unlocks the move state directly without touching the lock counts in
		/// mInputLockDic.
		/// </summary>
		public void OnPlayerMoveByJoy(Vector3 dir)
		{
			if(isdied)
			{
				return;
			}
			
			mCharacterMoveState.UnLock();
			mCharacterMoveState.DoMoveByJoy(dir);
		}

		/// <summary>
		/// Picks the nearest living, fully spawned monster within 30 units and turns toward it;
		/// curTarget is reset first, so it stays null when none qualifies.
		/// </summary>
		void FindAttackTarget()
		{
			if(this.transform == null)
			{
				return ;
			}

			curTarget = null;

			LayerMask enmenyLayerTemp = 1 << LayerMask.NameToLayer("Monster");
			Collider[] targetList = Physics.OverlapSphere(this.transform.position, 30, enmenyLayerTemp);
			
			// 1000 is larger than the 30-unit search radius, so any hit can become the first
			// candidate.
			float curTarDis = 1000;	//1000绝对是个大数
			GameObject targetGo = null;
			foreach (Collider c in targetList) 
			{
				float distance = Vector3.Distance(c.transform.position, this.transform.position);
				if(distance < curTarDis)
				{
					targetGo = c.transform.gameObject;

					if(targetGo.tag == "Monster") 
					{
						// Assumes every collider tagged Monster carries a CharacterTran component.
						Character tempTarget = targetGo.GetComponent<CharacterTran>().character;

						// Dead or still-spawning monsters are skipped, so the target chosen so far
						// is kept and a farther valid monster can still be picked afterwards.
						if(!tempTarget.IsDeath && !tempTarget.IsBirth)
						{
							curTarget = tempTarget;
							curTarDis = distance;
						}
					}
				}
			}

			if(curTarget != null)
			{
				LookTo(curTarget.transform.position);
			}
		}

		public override void LookTo(Vector3 point)
		{
			mCharacterMoveState.LookTo(point);
		}
		
		/// <summary>
		/// Stops the running action and cancels any reload flag before retargeting, so the skill
		/// starts from a clean state and faces the nearest monster.
		/// </summary>
		public override void UseSkill(int skillId, int level)
		{
			_skillAct.Stop();
			isChangeClip = false;

		    FindAttackTarget();
			
			isSkilling = true;

			base.UseSkill(skillId,level);

			if(_isAutoFlight)
			{
				StopMove();
			}
		}

		/// <summary>
		/// rote is the joystick angle; after truncation to int, TileUtil.STOP_ATTACK marks release.
		/// The first fire call only raises the gun (JustAct, isUpGun = true), and later calls
		/// shoot. Movement speed is halved while the stick is held.
		/// </summary>
		public override void OnFire(float rote)
		{
			if(_skillHit == null || _skillHit.playing || _isAutoFlight)
			{
				return;
			}

			int angle = (int)rote;
		
			mCharacterMoveState.attackRote = isLockTarget;

			mCharacterMoveState.AttackRoteTo(rote);

			if(angle != TileUtil.STOP_ATTACK)
			{
				isStoped = false;
				_moveSpeed = _baseSpeed * 0.5f;

				_animationContrl.Attacking = true;	
				
				mCharacterMoveState.SetSpeed(_moveSpeed);
				
				if(!isChangeClip)
				{
					//上枪
					if(isUpGun)
					{
			            if (!_skillAct.playing || isInFire) 
						{
				            // For weaponType 101, shots fire only when no action is playing; other
				            // types may fire during an ongoing fire action, subject to the
				            // interval check.
				            shooting = weaponType != 101 || !_skillAct.playing;
				            //射击过了高频子弹后，直接退出
				            if (shooting && _bulletSpeed <= Time.time - _fireTime) 
							{
				                // On an empty magazine the gun is lowered and a reload starts, so
				                // after the reload the next fire input raises the gun again before
				                // shooting.
				                if (_currentWeapon.CurBullet <= 0) 
								{
									if(!_skillAct.playing)
						            {
						                isUpGun = false;
						                isChangeClip = true;
						                _skillAct.ChangeClip(changeActId);
						            }
				                } 
								else 
								{
									//如果当前子弹没有超过过高频子弹的发射量，则进行下一次射击，更新射击时间
					                _fireTime = Time.time;
					                isInFire = true;
					                _skillAct.UseAction(weaponSkillId, weaponPos, firePos, _animationContrl.moving);
				                }
				            }
						}
					} 
					else 
					{
						_skillAct.JustAct(upGunId);
						isUpGun = true;
					}
				}
			} 
			else 
			{
				// StopFire is skipped during a reload so the reload keeps playing; ResetClip later
				// sees isStoped and restores speed.
				isUpGun = false;
				isStoped = true;
				if(!isChangeClip)
					StopFire();
				
				// After StopFire this is the base speed; during a reload it stays halved.
				mCharacterMoveState.SetSpeed(_moveSpeed);
			}
		}

		/// <summary>
		/// Called once per shot; the shot that empties the magazine, e.g. 1 to 0, stops the fire
		/// action so OnFire or DoAttack can start a reload.
		/// </summary>
		public override void CurBullet()
		{
			_currentWeapon.CurBullet -= 1;
			
			if(_currentWeapon.CurBullet == 0)
			{
				_skillAct.Stop();
			}
			
			ShowBulletNum();
		}

		/// <summary>
		/// Restores full speed and clears the firing and reload flags, then tells the move state
		/// that attack rotation has ended.
		/// </summary>
		protected override void StopFire()
		{
			base.StopFire();

			_moveSpeed = _baseSpeed;
			isInFire = false;
			isChangeClip = false;
			
			_animationContrl.StopMove();
			_animationContrl.StopAttack();
			
			mCharacterMoveState.SetSpeed(_moveSpeed);
			mCharacterMoveState.AttackRoteTo(TileUtil.STOP_ATTACK);
		}

		public override void OnStopMove()
		{
			base.OnStopMove();
		}
		
		/// <summary>
	    /// (移动锁定时，需要考虑状态切换)
	    /// </summary>
	    public override void LockMove(bool isLock, Vector3 newPosition)
	    {
			// Locking goes through the counted LockPlayerInput. On unlock, the move state is
			// unlocked directly after the counted release.
			base.LockMove(isLock, newPosition);
			
			if(isLock)
			{
				this.mCharacterMoveState.Lock();
				LockPlayerInput(InputType.MOVE);
			}
			else
			{
				UnLockPlayerInput(InputType.MOVE);
				this.mCharacterMoveState.UnLock();
			}
			
			// Vector3.zero means keep the current movement target, so this method cannot set the
			// origin as a target.
			if(newPosition != Vector3.zero)
			{
				this.mCharacterMoveState.movementTarget = newPosition;
			}
	    }
		
		/// <summary>
		/// Moves the transform directly, without calling the base implementation.
		/// </summary>
		public override void SetPosition(Vector3 newPosition)
		{
			this.tr.position = newPosition;
		}
		
		protected override void GetEffectMsg(SkillVo skillVO)
		{
			// Buff effect data is always looked up at level 0.
			_buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, 0);
		}
		
		public void OnTriggerEnter(Collider collider)
		{
			// Colliders tagged Death are treated as pickups. The item is tweened to the player's
			// position at height 0.7 over 0.4 seconds, a HUD message is shown for its type, and
			// OnTouch receives the same position.
			if(collider.CompareTag("Death"))
			{
				GameObject dropItem = collider.gameObject;

				if(dropItem != null)
				{
					vet3 = tr.position;
					vet3.y = 0.7f;
					iTween.MoveTo(dropItem, vet3, 0.4f);

					DropItemType type = dropItem.GetComponent<DropItemType>();
					if(type != null)
					{
						drop = type.classType;

						switch(drop.type)
						{
							case (int)DropItemTypeEnum.GOLD:
								// The localized text's %count% placeholder is replaced by the
								// pickup amount.
								ShowHUDText(LanguageManager.Instance.GetValueByKey("gold").Replace("%count%",drop.count.ToString()));
								break;
							case (int)DropItemTypeEnum.ATTACK:
								ShowHUDText(LanguageManager.Instance.GetValueByKey("atk").Replace("%count%", drop.count.ToString()));
								break;
							case (int)DropItemTypeEnum.HP:
								ShowHUDText(LanguageManager.Instance.GetValueByKey("blood").Replace("%count%", drop.count.ToString()));
								break;
							case (int)DropItemTypeEnum.DEFENSE:
								ShowHUDText(LanguageManager.Instance.GetValueByKey("def").Replace("%count%", drop.count.ToString()));
								break;
							case (int)DropItemTypeEnum.ITEM:
								GoodsBasic vo = GoodsListManage.Instance.getBasicGood(drop.itemVo.goods_id);
								if (vo != null)
								{
									ShowHUDText(LanguageManager.Instance.GetValueByKey("getgoods").Replace("%name%", vo.goods_name));
								}
								break;
							case (int)DropItemTypeEnum.CASH:
								ShowHUDText(LanguageManager.Instance.GetValueByKey("getcash").Replace("%count%", drop.count.ToString()));
								break;
							case (int)DropItemTypeEnum.BOX:
								// Sets the shared BaseAIController.isStop flag before the box
								// window opens; nothing here clears it again.
								BaseAIController.isStop = true;
								GameObject go = null;
								// Box ids 10001, 10002 and 10004 each open their own window; any
								// other id opens DropHaoHua.
								if (drop.dropVo.id == 10001)
								{
									go = SceneManager.Instance.CurrentSence.ShowWindow("DropJinXi");
								}
								else if (drop.dropVo.id == 10002)
								{
									go = SceneManager.Instance.CurrentSence.ShowWindow("DropJinXuan");
								}
								else if (drop.dropVo.id == 10004)
								{
									go = SceneManager.Instance.CurrentSence.ShowWindow("DropZongJi");
								}
								else
								{
									go = SceneManager.Instance.CurrentSence.ShowWindow("DropHaoHua");
								}
								
								if(go != null)
								{
									DropBoxWindow drpWin = go.GetComponent<DropBoxWindow>();
									drpWin.Show(drop.dropVo);
								}

								break;
							default:
								break;
						}
						
						drop.OnTouch(vet3);
					}				
				}
			}
		}
		
		/// <summary>
		/// Calls OnTouch with the shared vet3 and then yields once.
		/// </summary>
		IEnumerator wait(float time)
		{
			drop.OnTouch(vet3);
			yield return 0;
		}

		public override void OnBleed(HitedVo hitedVo)
		{
			// In scene type 5 a lethal hit leaves 1 hp, e.g. hitedhp -20 becomes 1, so the player
			// cannot die there from bleeding.
			if(SceneManager.Instance.CurrentSence.SceneType == 5 && hitedVo.hitedhp <= 0)
			{
				hitedVo.hitedhp = 1;
			}
			OnBleed(hitedVo, true);
		}
		
		/// <summary>
	    /// (锁定玩家操作（技能、武器、移动）)
	    /// </summary>
	    public override void LockPlayerInput(InputType value)
	    {
			// ALL expands to MOVE plus every attack flag, and each flag's lock count is raised by
			// one.
			InputType inputType = value;
			
			if((inputType & InputType.ALL) == InputType.ALL)
			{
				inputType = InputType.MOVE | InputType.ATTACK_ALL;
			}
			
			//是否锁定移动
			if ((inputType & InputType.MOVE) == InputType.MOVE)
			{
				AddLockValue(InputType.MOVE);
				this.mMoveController.Lock();
				this.mCharacterMoveState.Lock();
			}
			
			//是否锁定攻击
			if((inputType & InputType.ATTACK_ALL) == InputType.ATTACK_ALL)
			{
				// Replacing inputType here drops the MOVE bit, which was already handled above.
				inputType = InputType.ATTACK_MAIN | InputType.ATTACK_JINZHANG | InputType.ATTACK_GUNDONG;
			}
			
			
			if((inputType & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN)
			{
				AddLockValue(InputType.ATTACK_MAIN);
				this.mAttackController.LockInput(InputType.ATTACK_MAIN);

				// Locking the main attack also releases fire, as if the stick were let go; OnFire
				// ignores this while auto flight is on.
				OnFire(TileUtil.STOP_ATTACK);
			}
			
			if((inputType & InputType.ATTACK_JINZHANG) == InputType.ATTACK_JINZHANG)
			{
				AddLockValue(InputType.ATTACK_JINZHANG);
				this.mAttackController.LockInput(InputType.ATTACK_JINZHANG);
			}

			if((inputType & InputType.ATTACK_GUNDONG) == InputType.ATTACK_GUNDONG)
			{
				AddLockValue(InputType.ATTACK_GUNDONG);
				this.mAttackController.LockInput(InputType.ATTACK_GUNDONG);
			}
	    }
		
		/// <summary>
	    /// (解锁玩家操作（技能、武器、移动）)
	    /// </summary>
	    public override void UnLockPlayerInput(InputType value)
	    {
			// Mirrors LockPlayerInput, but a controller is unlocked only when that flag's count
			// drops to zero. With two locks on MOVE, the first unlock gives 2 to 1 and keeps the
			// lock; the second gives 1 to 0 and frees it.
			InputType inputType = value;
			
			if((inputType & InputType.ALL) == InputType.ALL)
			{
				inputType = InputType.MOVE | InputType.ATTACK_ALL;
			}
			
			//是否解锁移动
			if ((inputType & InputType.MOVE) == InputType.MOVE)
			{
				if(DelLockValue(InputType.MOVE) == true)
				{
					this.mMoveController.UnLock();
					this.mCharacterMoveState.UnLock();
				}
			}
			
			//是否解锁攻击
			if((inputType & InputType.ATTACK_ALL) == InputType.ATTACK_ALL)
			{
				inputType = InputType.ATTACK_MAIN | InputType.ATTACK_JINZHANG | InputType.ATTACK_GUNDONG;
			}
			
			if((inputType & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN)
			{
				if(DelLockValue(InputType.ATTACK_MAIN) == true)
				{
					this.mAttackController.UnLockInput(InputType.ATTACK_MAIN);
				}
			}
			
			if((inputType & InputType.ATTACK_JINZHANG) == InputType.ATTACK_JINZHANG)
			{
				if(DelLockValue(InputType.ATTACK_JINZHANG) == true)
				{
					this.mAttackController.UnLockInput(InputType.ATTACK_JINZHANG);
				}
			}

			if((inputType & InputType.ATTACK_GUNDONG) == InputType.ATTACK_GUNDONG)
			{
				if(DelLockValue(InputType.ATTACK_GUNDONG) == true)
				{
					this.mAttackController.UnLockInput(InputType.ATTACK_GUNDONG);
				}
			}
	    }
		
		/// <summary>
		/// Creates the counter at 0 on first use, then increments it.
		/// </summary>
		private void AddLockValue(InputType value)
		{
			if(mInputLockDic.ContainsKey (value) == false)
			{
				mInputLockDic.Add (value, 0);
			}
			
			mInputLockDic[value] = mInputLockDic[value] + 1;
		}
		
		/// <summary>
		/// Returns true when the flag is free. An unknown flag counts as free, and the count is
		/// floored at 0 so extra unlocks cannot make it negative.
		/// </summary>
		private bool DelLockValue(InputType value)
		{
			if(mInputLockDic.ContainsKey(value) == false)
			{
				return true;
			}
			
			mInputLockDic[value] = mInputLockDic[value] - 1;
			if(mInputLockDic[value] < 0)
			{
				mInputLockDic[value] = 0;
			}
			
			//锁定计数为0
			if(mInputLockDic[value] == 0)
			{
				return true;
			}
			
			return false;
		}
		
		public void SetAttackType(AttackType type)
		{
			// Guarded because Awake calls this right after adding the controller, and it may be
			// called when none exists.
			if(this.mAttackController != null)
			{
				mAttackController.AttackType = type;
			}
		}

		/// <summary>
		/// Runs once: it locks movement, disables the input controllers and plays the death
		/// animation before the base handles death. LockMove then also raises the MOVE lock count,
		/// physics turns kinematic, a death sound plays, and the scene is notified.
		/// </summary>
		public override void OnDie()
		{	
			if(isdied)
			{
				return;
			}
			
			isdied = true;
			mCharacterMoveState.Lock();
			this.mMoveController.enabled = false;
			mAttackController.Unload();
			this.mAttackController.enabled = false;
			_animationContrl.OnDie();
			
			base.OnDie();

			LockMove(true, Vector3.zero);

			if(this.GetComponent<Rigidbody>() != null)
			{
				this.GetComponent<Rigidbody>().isKinematic = true;
			}

			// sex 1 plays sound 1105, any other value plays 1164; the cast expects DataVo to be a
			// PlayerBaseVo.
			if((_dataVo as BrateLix.Scene.VO.Player.PlayerBaseVo).sex == 1)
			{
				AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1105), this.gameObject);
			} 
			else 
			{
					AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1164), this.gameObject);
			}

			SceneManager.Instance.CurrentSence.OnPlayerDeath(RoleManager.Instance.roleBaseInfo.id);
		}

		public void ShowBulletNum()
		{
			if(attackPanel != null)
			{
				// Displays current over total bullets, e.g. "12/30".
				attackPanel.UpdateBulletInfo(_currentWeapon.CurBullet.ToString()+"/"+_currentWeapon.TotalBullet.ToString());
			}
		}

		/// <summary>
		/// Refills the magazine. If fire was released during the reload, it also clears the firing
		/// state and restores full speed.
		/// </summary>
		public override void ResetClip()
		{
			base.ResetClip();
			_currentWeapon.CurBullet = _currentWeapon.TotalBullet;
			ShowBulletNum ();
			isChangeClip = false;

			if(isStoped)
			{
				isInFire = false;
				_animationContrl.Attacking = false;
				_moveSpeed = _baseSpeed;
				mCharacterMoveState.SetSpeed(_moveSpeed);
			}
		}

		public void SendFireStatus(float angle)
		{
			OnFire(angle);
		}

		public void ChangeClipRequest()
		{
			if(_isAutoFlight)
			{
				return;
			}
			
			// A manual reload needs no running action, no reload in progress and a magazine below
			// full. Setting playing after Stop keeps other fire paths blocked until the reload
			// ends.
			if(!_skillAct.playing && !isChangeClip && _currentWeapon.CurBullet < _currentWeapon.TotalBullet)
			{
				_animationContrl.Attacking = true;
				isChangeClip = true;
				_skillAct.Stop();
				_skillAct.playing = true;
				
				_moveSpeed = _baseSpeed * 0.5f;
				_skillAct.ChangeClip(changeActId);
				mCharacterMoveState.SetSpeed(_moveSpeed);
			}
		}

		/// <summary>
		/// 显示血条
		/// </summary>
		public override void ShowProgressBar(bool isShow)
		{

		}

		public override bool isVip()
		{
			return RoleManager.Instance.roleBaseInfo.isVip;
		}

		public override void Destroy()
		{
			DelegateWeapon.Instance.RemoveFindTarget(FindAttackTarget);
			base.Destroy();
		}

		//NavMesh
		NavMeshAgent navMeshAgent;
		
		/// <summary>
		/// Must be assigned before SetAutoFlight changes mode, since both branches call it.
		/// </summary>
		public PlayerAIController mPlayerAIController;

		public bool isAutoFlight
		{
			get
			{
				return _isAutoFlight;
			}
		}

		public void SetAutoFlight(bool isAuto)
		{
			// Repeated calls with the same mode do nothing. Switching to manual stops movement and
			// attack and locks the AI. Each mode sets different Rigidbody constraints, and the
			// NavMeshAgent is enabled only in auto mode.
			if(_isAutoFlight == isAuto)
			{
				return;
			}
			_isAutoFlight = isAuto;
			this.mCharacterMoveState.stopRun = isAuto;
			if(_isAutoFlight)
			{
				this.mPlayerAIController.UnLock();

                this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationZ |
                                                             RigidbodyConstraints.FreezePositionY |
                                                             RigidbodyConstraints.FreezeRotationX;
			}
			else
			{
				StopMove();
				StopAttack();
				this.mPlayerAIController.Lock();

                this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY |
                                                             RigidbodyConstraints.FreezePositionZ |
                                                             RigidbodyConstraints.FreezeRotation;
			}

			navMeshAgent.enabled = isAutoFlight;
		}

		public override void DoMove(Vector3 target)
		{
			// Movement is ignored while a skill or any action plays; an ongoing attack is stopped
			// before the run animation starts and the agent gets its destination.
			if(isSkilling)
			{
				return;
			}
			
			//使用带移动的技能
			if(this._skillAct.playing || _skillHit.playing)
			{
				return;
			}

			if(isStoped == false)
				StopAttack();
			
			_animationContrl.Move(MOVE_TYPE.RUN);

			navMeshAgent.SetDestination(target);
		}

		public override void StopMove()
		{
			// A disabled agent, as in manual mode, is left untouched; otherwise acceleration is
			// reset to 80 before stopping.
			if(navMeshAgent != null && navMeshAgent.enabled == true)
			{
				navMeshAgent.acceleration = 80;
				navMeshAgent.Stop();
			}
		}

		// 攻击
		public override void DoAttack()
		{
			// The auto-mode attack has no gun-raise step. An empty magazine starts a reload at
			// once, and otherwise shots follow the same weapon-101 rule and interval check as
			// OnFire.
			if(isSkilling)
			{
				return;
			}
			
			isStoped = false;

			if(isChangeClip)
				return;

			if (!_skillAct.playing || isInFire) 
			{
				if (_currentWeapon.CurBullet == 0) 
				{
					_animationContrl.Attacking = true;
					isChangeClip = true;
					_skillAct.Stop();
					_skillAct.ChangeClip(changeActId);
				} 
				else 
				{
					//冲锋枪过于高频射击后，退出
					shooting = weaponType != 101 || !_skillAct.playing;
					if (shooting && _bulletSpeed <= Time.time - _fireTime) 
					{
						_fireTime = Time.time;

						_moveSpeed = _baseSpeed * 0.5f;
						_animationContrl.Attacking = true;

						isInFire = true;
						_skillAct.UseAction(weaponSkillId, weaponPos, firePos, _animationContrl.moving);
					}
				}
			}
		}

		public override void StopAttack()
		{
			// A reload in progress is finished at once through ResetClip, which refills the
			// magazine, before fire is stopped.
			isStoped = true;
			if(isChangeClip)
			{
				ResetClip();
			}
			StopFire();
		}
		
		private void ShowHUDText(string text)
		{
			// Default HUD text colour is RGB 251, 216, 96, scaled to Unity's 0 to 1 range.
			ShowHUDText(text, new Color(251 / 255f, 216 / 255f, 96 / 255f));
		}
	}
}
