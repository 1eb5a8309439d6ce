/*
 * Shows a weapon offer built from a drop list, lets the player pay for it (or take it free when
 * the price is zero), and closes once the server answers command 30005. OnStart registers the
 * pay-click and server-data handlers, stops scene AI and parks the panels off-screen. It then
 * either loads the default drop and waits for the window's show animation, or, when DropItem was
 * assigned beforehand, builds the UI at once. InitUI fills the shared cCMD30005 request with the
 * weapon's parts and skills, adds part stats into the weapon's EquipVO and renders the model,
 * labels, extra items and skill icons. ShowStar then spawns one star per weapon star and slides
 * the panels into place. OnClose undoes the handler registration, the AI stop and the home-camera
 * disable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Components;
using BrateLix.General;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class BuyTryWeaponWindow:BaseWindow
	{
		/// <summary>
		/// Used for the default drop lookup, for the local drop code built in InitUI and for
		/// SaveGetLiBao after the server confirms.
		/// </summary>
		private const int dropId = 10014;
		
		public GameObject sprKuGo;
		public GameObject btnPay;
		public UILabel labMsg;
		public GameObject gun;
		public GameObject gun_other;
		public GameObject labPay;
		public GameObject labGet;
		public GameObject goodsList;
		public GameObject qinahuacg_cg;
		
		WeaponShow weaponShowBox;

        public UILabel labMessge;
        public UILabel labMessge2;
		public UILabel[] WeapoProArr;
		public UILabel labWeaponName;
		public GameObject newStarCotent;
		
		public DropVO DropItem;
		public GameObject skillContent;
		public GameObject[] skillArr;
		public GameObject[] DaoJuList;
		private SkillInfoTip skillInfoTip;
		
		/// <summary>
		/// String form of MakeLocalDrop's result, built in InitUI and sent by SubmitHandler; it
		/// stays empty if InitUI has not run.
		/// </summary>
		private string code = string.Empty;
		
		/// <summary>
		/// One request object is filled in stages: isEquip and partList/skillIdList in InitUI, then
		/// code and price in SubmitHandler just before sending.
		/// </summary>
		CCMD30005 cCMD30005 = new CCMD30005();
		
		/// <summary>
		/// weaponStar comes from the first drop item. curStarIndex counts the stars ShowStar has
		/// spawned and is never reset, so at most weaponStar stars are ever created.
		/// </summary>
		int weaponStar = 0;
		int curStarIndex = 0;
		
		/// <summary>
		/// True only when the default drop is loaded in OnStart: InitUI then waits for
		/// OnShowAnimationEnd, and the stars and panels are tweened over time instead of placed
		/// instantly.
		/// </summary>
		bool isShowAnimation = false;

		public override void OnStart ()
		{
			btnPay.AddComponent<UIEventListener>().onClick = this.OnClickHandler;
			// Unsubscribed in OnClose; without that the closed window would keep reacting to 30005
			// replies.
			NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;
			
			base.OnStart();
			
			if(qinahuacg_cg != null)
				SetEffectRenderQueue(qinahuacg_cg.transform.parent.gameObject);
			
			Vector3 v = this.transform.localPosition;
			v.z = -600;
			this.transform.localPosition = v;
	        // Released with StopAllAI(false) in OnClose.
	        BrateLix.Scene.SceneManager.Instance.CurrentSence.StopAllAI(true);
			
			//设置初始参数//
			this.closeBtn.transform.localPosition = new Vector3(1000,0,0);
			// Each panel is parked 1000 units left or right of its final spot. ShowStar later
			// tweens gun_other to (-213,-145), skillContent to (0,212.4), btnPay to (0,69), labMsg
			// to (0,130), and goodsList and closeBtn to the origin.
			this.gun_other.transform.localPosition = new Vector3(1000,-145,0);
			skillContent.transform.localPosition = new Vector3(-1000,-145,0);
			btnPay.transform.localPosition = new Vector3(-1000,69,0);
			this.labMsg.transform.localPosition = new Vector3(-1000,130,0);
			goodsList.transform.localPosition = new Vector3(-1000,0,0);
			//背景//
			TweenAlpha.Begin(this.bgmask, 0, 0.8f);
			
			this.labMsg.gameObject.SetActive(false);
			// A null DropItem means no caller supplied one, so the default drop is fetched and the
			// UI build is deferred until the show animation ends.
			if(DropItem==null){
				DropItem = DropUtils.GetDropVO(dropId,30);
				if(labMessge != null)
                {
                    labMessge.gameObject.SetActive(false);
                    labMessge.text = string.Empty;
                }
                isShowAnimation = true;
			}else{
				if(labMessge != null)
                {
                    labMessge.gameObject.SetActive(false);
                    labMessge.text = LanguageManager.Instance.GetValueByKey("DELETE_TRY_WEAPON");
                }
				isShowAnimation = false;
				// The caller-supplied path builds everything now, with instant placement because
				// isShowAnimation is false.
				InitUI();
			}
		 BrateLix.Scene.SceneManager.Instance.CurrentSence.StopAllAI(true);
		}
		
		/// <summary>
		/// InitUI runs from here only in the default-drop case; the other case already ran it in
		/// OnStart.
		/// </summary>
		public override void OnShowAnimationEnd()
		{
			base.OnShowAnimationEnd();
			if(isShowAnimation)
				InitUI();
		}
		
		
		private void InitUI(){
			if(this.sprKuGo!=null){
				this.sprKuGo.SetActive(false);
			}
			this.labGet.SetActive(false);
			this.labPay.SetActive(true);
			
			// The home camera is disabled while the window is open so drags do not move it;
			// OnClose enables it again.
			if (BrateLix.Scene.SceneManager.Instance.CurrentSence.SceneType == SceneType.SceneHome) 
			{
				HomeScene homeScene = (HomeScene)BrateLix.Scene.SceneManager.Instance.CurrentSence;
				homeScene.mHomeCameraControll.OnDisable();
			}

            // With no labMessge2 the star container is drawn at scale 250 and the request is
            // flagged isEquip; otherwise the scale is 200 and isEquip is left unset.
            if (labMessge2 == null)
            {
                newStarCotent.transform.localScale = Vector3.one * 250;
                cCMD30005.isEquip = true;
            }
            else
            {
                newStarCotent.transform.localScale = Vector3.one * 200;
            }
			
			// Every item id in the drop goes into the local drop, and its result becomes the code
			// sent to the server.
			List<int> dropids = new List<int>();
			foreach(ItemVO i in DropItem.items){
				dropids.Add(i.id);
			}
			code = LocalManager.Instance.MakeLocalDrop(dropId,dropids).ToString();
			
			// Item 0 is treated as the weapon. Its star level drives both the stat calculation and
			// the number of stars shown.
			ItemVO weaponItem = DropItem.items[0];
			SCMD30012 weaponInfo = LocalManager.Instance.MakeTryWeapon(weaponItem.goods_id);
			
			cCMD30005.partList = weaponInfo.partList;
			cCMD30005.skillIdList = weaponInfo.skillIdList;
			
			weaponStar = weaponItem.star;
			EquipVO vo = EquipUtils.CalculateEquipProperties(weaponItem.goods_id, weaponStar);
			
			// Items after the first fill DaoJuList one slot lower; with 4 items, items 1–3 go to
			// slots 0–2, so DaoJuList needs at least Count-1 entries.
			for(int i=0;i<DropItem.items.Count;i++){
				ItemVO item = DropItem.items[i];
				if(i>0){
					DaoJuList[i-1].transform.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadGoodsIcon(item.icon);
					DaoJuList[i-1].transform.FindChild("labCount").GetComponent<UILabel>().text = "x"+item.num;
					// The goods id is stored in the object name so ShowGoodsInfo can parse it back
					// on click.
					DaoJuList[i-1].name = item.goods_id.ToString();
					DaoJuList[i-1].AddComponent<UIEventListener>().onClick = this.ShowGoodsInfo;
				}
			}
			
			// Each part adds its stats at two stars below the weapon; a 5-star weapon adds part
			// stats computed at star 3. A part with null properties adds nothing but is still
			// slotted by subtype. A later part of the same subtype overwrites an earlier slot, and
			// subtypes not listed are ignored.
			for(int i=0;i<weaponInfo.partList.Count;i++){
				int part = weaponInfo.partList[i];
				EquipVO evo = EquipUtils.CalculateEquipProperties(part,weaponStar-2);
				if(evo!=null) {
					vo.attack = vo.attack + evo.attack;
					vo.hit = vo.hit + evo.hit;
					vo.crit = vo.crit + evo.crit;
					vo.att_distan = vo.att_distan + evo.att_distan;
					vo.weapon_speed = vo.weapon_speed + evo.weapon_speed;
					vo.bullet_num = vo.bullet_num + evo.bullet_num;
					
				} 
				GoodsBasic basic = GoodsListManage.Instance.getBasicGood(part);
				switch(basic.subtype){ 
					case EquipSubtype.BUTTSTOCK:
						vo.buttstockId = part;
						break;
					case EquipSubtype.FINDERADAPTER:
						vo.finderAdapterId = part;
						break;
					case EquipSubtype.SAGGING:
						vo.saggingId = part;
						break;
					case EquipSubtype.CARTRIDGE:
						vo.cartridgeId = part;
						break;
					case EquipSubtype.MUFFLER:
						vo.mufflerId = part;
						break;
					case EquipSubtype.GUARDTIMBER:
						vo.guardTimberId = part;
						break;
				}
			}
			// weaponShowBox is the component OnWeaponDrag rotates.
			weaponShowBox = gun.AddComponent<WeaponShow>();
			GameObject gunResource = weaponShowBox.ShowWeapon(vo, new Vector3(0, 0, -250), Vector3.one);
			labWeaponName.text = vo.basic.goods_name;
			
			// Label j shows stat j, from attack at 0 to bullet count at 5, wrapped in NGUI colour
			// markup; labels past index 5 are left untouched.
			for(int j=0;j<WeapoProArr.Length;j++){
				switch( j){
					case 0:
						WeapoProArr[j].text = LanguageManager.Instance.GetValueByKey("LABEL21")+":[66ff00]"+vo.attack+"[-]";
						break;
					case 1:
						WeapoProArr[j].text = LanguageManager.Instance.GetValueByKey("LABEL24")+":[66ff00]"+vo.hit+"[-]";
						break;
					case 2:
						WeapoProArr[j].text = LanguageManager.Instance.GetValueByKey("LABEL26")+":[66ff00]"+vo.crit+"[-]";
						break;
					case 3:
						WeapoProArr[j].text = LanguageManager.Instance.GetValueByKey("SHE_CHENG")+":[66ff00]"+vo.att_distan+"[-]";
						break;
					case 4:
                        StringBuilder sb = new StringBuilder();
                        sb.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU"));
                        sb.Append(" :[66ff00]");
                        sb.Append(EquipUtils.MakeEquipPropertyValue(vo.weapon_speed, false));
                        sb.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU_DANWEI") + "[-]");
						WeapoProArr[j].text = sb.ToString();
						break;
					case 5:
						WeapoProArr[j].text = LanguageManager.Instance.GetValueByKey("LABEL30")+":[66ff00]"+vo.bullet_num+"[-]";
						break;
				}
			}
			// Uses GetComponent, so gun must already carry a UIEventListener.
			gun.GetComponent<UIEventListener>().onDrag = OnWeaponDrag;
			
			Transform skillTrans = null;
			// Slots beyond the weapon's skill count get no icon and no press handler. Filled slots
			// store the skill id in labID for OnSkillPress to parse.
			for(int j = 0; j < skillArr.Length; j++){
				skillTrans = this.skillArr[j].transform;
				if(j < weaponInfo.skillIdList.Count)
				{
					SkillVo skillVo = SkillManager.Instance.GetSkillVOByTypeId(weaponInfo.skillIdList[j]);
					skillTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
					skillTrans.FindChild("labID").GetComponent<UILabel>().text = "" + skillVo.skill_id;
					skillTrans.gameObject.GetComponent<UIEventListener>().onPress = OnSkillPress;
				}else{
					skillTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
					skillTrans.gameObject.GetComponent<UIEventListener>().onPress = null;
				}
			}
            
			// Animated: the model scales up over 0.3 s and the stars start after the same delay.
			// Otherwise both happen at once.
			if(isShowAnimation){
				TweenScale.Begin(gunResource, 0.3f, new Vector3(350, 350, 350));
				Invoke("ShowStar",0.3f);
			}else{
				TweenScale.Begin(gunResource, 0f, new Vector3(350, 350, 350));
				ShowStar();
			}
			SetEffectRenderQueue(this.gameObject);
		}
		
		
		/// <summary>
		/// A price above zero goes through the scene's payment check with SubmitHandler as the
		/// callback; a free drop submits directly.
		/// </summary>
		public void OnClickHandler(GameObject go)
		{
			if(DropItem.price>0f)
				BrateLix.Scene.SceneManager.Instance.CurrentSence.PayMentCheck(DropItem.payid,SubmitHandler); 
			else 
				SubmitHandler();
		}

        private void SubmitHandler()
        {
			cCMD30005.code = code;
			cCMD30005.price = DropItem.price.ToString();
            SendDataToServer(30005 , cCMD30005);           
        }


        /// <summary>
        /// Success is shown only when goods came back, but the drop is recorded and OnOKEvent fires
        /// either way. OnCloseEvent is cleared before Close so the close callback does not also
        /// run.
        /// </summary>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 30005:
				if(data.gotGoodsDic.Values.Count>0){
                    AlertMessageTip(LanguageManager.Instance.GetValueByKey("BUY_GOODS_SUCCESS"));
					AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139), HUDManager.mRoot.gameObject);
				}
					
				LocalManager.Instance.SaveGetLiBao(dropId);
				if(OnOKEvent!=null){
					OnOKEvent();
				}
				OnCloseEvent=null;
				Close ();
                    break;         
            }
        }
		
		/// <summary>
		/// Pressing opens a tip for the slot's skill and releasing closes it; any open tip is
		/// closed first so only one exists.
		/// </summary>
		public void OnSkillPress(GameObject go, bool isPressed)
        {
            if (isPressed)
            {
                if (skillInfoTip!=null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }
				
				int skillId = int.Parse(go.transform.FindChild("labID").GetComponent<UILabel>().text);
				SkillVo vo = SkillManager.Instance.GetSkillVOByTypeId(skillId);
				
                GameObject sInfoTip = ShowWindow("SkillInfoTip");
                skillInfoTip = sInfoTip.GetComponent<SkillInfoTip>();
                skillInfoTip.SetData(vo);
                skillInfoTip.transform.localPosition = new Vector3(50,-220,-500);
                NGUITools.BringForward(sInfoTip);
            }
            else
            {
                if (skillInfoTip!=null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }
            }
        }
		
		/// <summary>
		/// Each call adds one star at x = 0.27 × (index − 1), so three stars sit at 0, 0.27 and
		/// 0.54. When animated the next star follows 0.2 s later; otherwise the method recurses at
		/// once. After the last star, the panels move to their final positions.
		/// </summary>
		private void ShowStar(){
			if(curStarIndex<weaponStar){
				curStarIndex++;
				GameObject newStar = ResourcesManager.Instance.InstantiateEffect("QHxingxing", Vector3.zero);
				NGUITools.SetLayer(newStar,LayerType.LayerUIEffect);
				NGUITools.SetChildLayer(newStar.transform,LayerType.LayerUIEffect);
				newStar.transform.parent = newStarCotent.transform;
				newStar.transform.localScale = Vector3.one;
				newStar.transform.localPosition = new Vector3(0.27f*(curStarIndex-1),0.5f,0);
				SetEffectRenderQueue(newStar);
				if(isShowAnimation){
					Invoke("ShowStar",0.2f);
				}else{
					ShowStar();
				}
			}else{
                if (isShowAnimation) {
					TweenPosition.Begin(gun_other, 0.2f, new Vector3(-213, -145, 0));
					TweenPosition.Begin(skillContent, 0.2f, new Vector3(0, 212.4f, 0));
					TweenPosition.Begin(btnPay, 0.2f, new Vector3(0, 69, 0));
					TweenPosition.Begin(closeBtn.gameObject, 0.2f, Vector3.zero);
					TweenPosition.Begin(labMsg.gameObject, 0.2f, new Vector3(0, 130, 0));
					TweenPosition.Begin(goodsList,0.2f, Vector3.zero);
					if (labMessge!=null)
						labMessge.gameObject.SetActive(true);
                    labMsg.gameObject.SetActive(true);
				}else{
					TweenPosition.Begin(gun_other, 0, new Vector3(-213, -145, 0));
					TweenPosition.Begin(skillContent, 0, new Vector3(0, 212.4f, 0));
					TweenPosition.Begin(btnPay, 0, new Vector3(0, 69, 0));
					TweenPosition.Begin(closeBtn.gameObject, 0, Vector3.zero);
					TweenPosition.Begin(labMsg.gameObject, 0, new Vector3(0, 130, 0));
					TweenPosition.Begin(goodsList,0, Vector3.zero);
					if (labMessge != null)
						labMessge.gameObject.SetActive(true);
					labMsg.gameObject.SetActive(true);
				}
			}
		}
		private void ShowGoodsInfo(GameObject button)
		{
			int goodsId = int.Parse(button.name);
			EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
		}
		
		
		private void OnWeaponDrag(GameObject go, Vector2 delta)
		{
			// Unity's bool conversion skips the drag until InitUI has added the component.
			if(weaponShowBox)
				weaponShowBox.OnDrag(delta);
		}
		
		public override void OnClose(GameObject button)
		{
			if (BrateLix.Scene.SceneManager.Instance.CurrentSence.SceneType == SceneType.SceneHome) 
			{
				HomeScene homeScene = (HomeScene)BrateLix.Scene.SceneManager.Instance.CurrentSence;
				homeScene.mHomeCameraControll.OnEnable();
			}
			NetManager.Instance.OnReceiveServerData -= this.OnReceiveServerData;
			// Destroying the container also removes the spawned star effects parented to it.
			if(newStarCotent != null)
				GameObject.Destroy(newStarCotent);
			
			BrateLix.Scene.SceneManager.Instance.CurrentSence.StopAllAI(false);
			
			base.OnClose(button);
		}
		
	}
}
