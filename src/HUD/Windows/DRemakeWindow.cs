/*
 * Runs a six-card reward draw. The cards fly in, get covered, spread into a grid, then the player
 * picks one card for a free reward and may pay for the other five. OnStart loads the drop, hides
 * both buttons and registers handlers. InitUI fills the cards and starts the Invoke chain
 * ShowCardAnimator1 → 2 → 3, which ends by showing btnClose and so enables picking. OnClickCard
 * chooses the awarded item, swaps card contents so the clicked card shows it, and submits at price
 * 0; that reply uncovers the rest. btnPay submits items 1–5 after a payment check, and its reply
 * closes the window through tClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DRemakeWindow:BaseWindow
	{
		private const int dropId = 10006;
		public UILabel labTips;
		public UnityEngine.GameObject btnPay;
		public UnityEngine.GameObject btnClose;
		public List<Transform> cardGoItems;
		public UnityEngine.GameObject labPay;
		public UnityEngine.GameObject labGet;
		public UnityEngine.GameObject qinahuacg_cg;
		
		private DropVO dropItem;
		private string code = string.Empty;
		private bool isclick = false;
		private bool isclickBuy = false;
		
		/// <summary>
		/// Horizontal card spacing; columns sit at x = -160, 0 and 160.
		/// </summary>
		private float cardX = 160;
		
		/// <summary>
		/// Slot of the clicked card; the free-draw reply uncovers every other slot.
		/// </summary>
		private int index = 0;
		
		/// <summary>
		/// Cursor for ShowCardAnimator1's staggered steps, reset afterwards and reused as a counter
		/// by ShowCardAnimator3.
		/// </summary>
		private int curCardIndex = 0;
		
		public override void OnStart ()
		{
			dropItem = DropUtils.GetDropVO(dropId,11,5);
			this.btnPay.SetActive(false);
			this.btnClose.SetActive(false);
			btnPay.AddComponent<UIEventListener>().onClick = this.OnClickHandler;
			btnClose.AddComponent<UIEventListener>().onClick = this.OnClickHandler;
			NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;
			
			base.OnStart();
			if(qinahuacg_cg != null)
				SetEffectRenderQueue(qinahuacg_cg.transform.parent.gameObject);
			
			labGet.SetActive(false);
			labPay.SetActive(true);
			InitUI();
		}
		
		public void OnClickHandler(GameObject go)
		{
			switch(go.name){
			case "btnPay":
				isclickBuy = true;
				List<int> dropids = new List<int>();
				// The paid drop always uses items 1 through 5, whichever card was picked, so the
				// drop needs at least six items.
				for(int i=1;i<6;i++){
					dropids.Add(dropItem.items[i].id);
				}
				code = LocalManager.Instance.MakeLocalDrop(dropId,dropids).ToString();
				BrateLix.Scene.SceneManager.Instance.CurrentSence.PayMentCheck(dropItem.payid,SubmitHandler);
				break;
			case "btnClose":
				tClose();
				break;
			}
		} 
		private void SubmitHandler()
		{
			CCMD30005 cCMD30005 = new CCMD30005();
			cCMD30005.code = code;
			// Only the paid button sends the drop's price; a card pick is sent as "0".
			if(isclickBuy){
				cCMD30005.price = dropItem.price.ToString();
			}else{
				cCMD30005.price = "0";
			}
            SendDataToServer(30005 , cCMD30005);           
			
		}
		private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 30005:
				if(data.gotGoodsDic.Values.Count>0){
					AlertMessageTip(LanguageManager.Instance.GetValueByKey("GET_AWARD_SUCCESS"));
				}
				
				// A paid reply closes the window. A free reply uncovers the other cards without
				// their labGet marker; the loop assumes six cards.
				if(isclickBuy) tClose();
				else
					for(int i=0;i<6;i++){
						if(i!=index) JustOpen(cardGoItems[i],false);
					}
                    break;         
            }
        }
		
		
		private void OnClickCard(GameObject go){
			
			// Ignores clicks after a pick and before ShowCardAnimator3 has shown btnClose.
			if(isclick || !this.btnClose.activeInHierarchy) return;
			
			int pos = 0;
			// Range(1, 10000) yields 1–9999, so about 30% of picks roll a random item; that roll
			// can still land on 0, which is the default award.
			if(UnityEngine.Random.Range(1, 10000) > 7000)
			 pos = UnityEngine.Random.Range(0, dropItem.items.Count);
			
			isclick = true;
			// The fifth character of the card's name must be its slot digit.
			index = int.Parse(go.name.Substring(4,1));
			
			// The clicked card shows the awarded item uncovered, and the card at pos takes the
			// clicked slot's item, still covered.
			if(index != pos){
				ChangeUI(cardGoItems[index],dropItem.items[pos],true);
				ChangeUI(cardGoItems[pos],dropItem.items[index],false);
			}else
				JustOpen(cardGoItems[pos],true);
			
			List<int> dropids = new List<int>();
			dropids.Add(dropItem.items[pos].id);
			code = LocalManager.Instance.MakeLocalDrop(dropId,dropids).ToString();
			SubmitHandler();
			btnPay.SetActive(true);
		}
		
		
		private void ChangeUI(Transform trans,ItemVO vo,bool isopen){
			UITexture tex = trans.FindChild("goods").GetComponent<UITexture>();
			UILabel label = trans.FindChild("labGet").GetComponent<UILabel>();
			
			GameObject sp;
			if(isopen){
				label.gameObject.SetActive(true);
				sp = trans.FindChild("bg").gameObject;
				sp.SetActive(false);
			}
			
			tex.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
			label = trans.FindChild("Label").GetComponent<UILabel>();
			label.text = vo.name+"x"+ vo.num;
			GameObject star = trans.FindChild("star").gameObject;
			star.SetActive(false);
			if(vo.star>0){
				star.SetActive(true);
				// Child stars star1–star5 are switched on up to vo.star; a 3-star item shows
				// star1–star3. Star 0 hides the whole group.
				for(int i = 1; i<6 ; i++){
					if(i<= vo.star){
						star.transform.FindChild("star"+i).gameObject.SetActive(true);
					}else{
						star.transform.FindChild("star"+i).gameObject.SetActive(false);
					}
				}
			}
		}
		
		
		private void JustOpen(Transform trans,bool isopen){
			UILabel label = trans.FindChild("labGet").GetComponent<UILabel>();
			if(isopen) label.gameObject.SetActive(true);
			GameObject sp = trans.FindChild("bg").gameObject;
			sp.SetActive(false);
		}
		
		private void InitUI()
		{	
			labTips.text = dropItem.msg1;
			UITexture tex = null;
			UILabel label = null;
			ItemVO item = null;
			for(int i=0;i<cardGoItems.Count;i++){
				
				item = dropItem.items[i];
				Transform trans = cardGoItems[i];
				
				tex = trans.FindChild("goods").GetComponent<UITexture>();
                
				label = trans.FindChild("labGet").GetComponent<UILabel>();
				label.gameObject.SetActive(false);
				label = cardGoItems[i].FindChild("Label").GetComponent<UILabel>();
				label.text = item.name+"x"+ item.num;
				
				tex.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(item.icon);
				
				trans.gameObject.AddComponent<UIEventListener>().onClick = this.OnClickCard;
				trans.FindChild("bg").gameObject.SetActive(false);
				// Cards start one screen width off to the left at triple scale; ShowCardAnimator1
				// brings them into the grid at 1.3.
				trans.localPosition =  new Vector3(-Screen.currentResolution.width, 0,0);
				trans.localScale = Vector3.one*3;
				
				GameObject star = cardGoItems[i].FindChild("star").gameObject;
				star.SetActive(false);
				if(item.star>0){
					star.SetActive(true);
					for(int j = 1; j<6 ; j++){
						if(j<= item.star){
							star.transform.FindChild("star"+j).gameObject.SetActive(true);
						}else{
							star.transform.FindChild("star"+j).gameObject.SetActive(false);
						}
					}
				}
			}
			
			ShowCardAnimator1();
		}
		
		
		private void ShowCardAnimator1(){
			
				// Places cards three per row, 0.2 s apart: slots 0–2 at y 88 and slots 3–5 at y
				// -97; slot 4 goes to (0,-97). After the last card it waits 1 s.
				if(curCardIndex < this.cardGoItems.Count)
				{
					Transform trans = this.cardGoItems[curCardIndex];
					Vector3 pos = new Vector3(-cardX+curCardIndex*cardX,88,0);
					
					if(curCardIndex > 2)
					{
						pos.x = -cardX + (curCardIndex-3) * cardX;
						pos.y = -97f;
					}
					TweenPosition.Begin(trans.gameObject, 0.5f, pos);
					TweenScale.Begin(trans.gameObject, 0.5f, new Vector3(1.3f, 1.3f, 1.3f));
					
					this.Invoke("ShowCardAnimator1",0.2f);
					curCardIndex++;
				}else
				{
					curCardIndex = 0;
					this.Invoke("ShowCardAnimator2",1);
				}
		}
		
		/// <summary>
		/// Covers every card and gathers them at the centre over 0.3 s, then spreads them again 0.6
		/// s later.
		/// </summary>
		private void ShowCardAnimator2(){
			for(int i=0;i< this.cardGoItems.Count;i++){
				Transform trans = this.cardGoItems[i];
				trans.FindChild("bg").gameObject.SetActive(true);
				
				TweenPosition.Begin(trans.gameObject, 0.3f, Vector3.zero);
			}
			
			this.Invoke("ShowCardAnimator3",0.6f);
		}
		
		/// <summary>
		/// Returns the covered cards to the same grid in 0.1 s, then shows btnClose, which unlocks
		/// OnClickCard.
		/// </summary>
		private void ShowCardAnimator3(){
			curCardIndex = 0;
			for(int i=0;i< this.cardGoItems.Count;i++){
				Transform trans = this.cardGoItems[i];
				Vector3 pos = new Vector3(-cardX+curCardIndex*cardX,88,0);
				if(curCardIndex > 2)
				{
					pos.x = -cardX+(curCardIndex-3)*cardX;
					pos.y = -97f;
				}
				
				TweenPosition.Begin(trans.gameObject, 0.1f, pos);
				curCardIndex++;
			}
			this.btnClose.SetActive(true);
		}
		
		/// <summary>
		/// Shows the fight-over panel and resumes scene AI before closing.
		/// </summary>
		private void tClose()
		{
			FuBenEndTimerWin.Instance.ShowFightOverPanel();
			BrateLix.Scene.SceneManager.Instance.CurrentSence.StopAllAI(false);
			Close();
		}
		
		public override void OnClose(GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= this.OnReceiveServerData;
			base.OnClose(button);
		}
	}
}
