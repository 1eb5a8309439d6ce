/*
 * Drives the skill panel: it builds a scrollable list of the player's skills from SkillManager,
 * shows the selected skill's current and next level, and sends upgrade, one-key upgrade and equip
 * requests as command 15303. OnStart wires it together: initUI registers the drop callback and the
 * server-data handler, then builds the list, which auto-selects an item and fills the detail
 * panel. Server replies for 15303 and 30014 refresh the selected item and the detail, and an equip
 * reply rebuilds the whole list. Selection state lives in selItem and selSkill, which every
 * display path reads. OnClose undoes both registrations made in initUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillWindow : BrateLix.HUD.Windows.BaseWindow
    {
        /// <summary>
        /// The icons that changeSkill checks a dropped skill against; none are bound in this window.
        /// </summary>
        private List<UITexture> skillIcons = new List<UITexture>();//技能图标

        public UIButton btnUpgrd;                  //技能升级按钮
        public UIButton btnOneKeyUpgrade;          //一键升级按钮
        public UIButton btnEquip;                  //技能装备按钮

        public UILabel labName;                    //技能名字
        public UILabel txtNowLV;                   //当前技能等级
        public UILabel txtNowCD;                   //当前技能冷却
        public UILabel labNowDes;                  //当前技能描述

        public UILabel txtNextLV;                  //升级后的技能等级
        public UILabel txtNextCD;                  //升级后的技能冷却
        public UILabel labNextDes;                 //升级后的技能描述

        public UILabel txtNeedLV;                  //升级需要的等级
        public GameObject needGold;                //本等级升级需要的金钱
        public UILabel txtNeedGold;                //本等级升级需要的金钱
        public UILabel txtNeedGold2;               //下一级升级需要的金钱

        public UIScrollView scrollView;
        public UITable listContent;
        /// <summary>
        /// Rebuilt from scratch by ShowSkillList; OnReceiveServerData destroys its items before a
        /// rebuild.
        /// </summary>
        private List<SkillListItem> skillList = null; //技能列表

        private HUD.DelegateClass.DelegateSkill delegateskill;
        private HUD.ExtendNGUI.SkillDragDropItem dragItem;
        /// <summary>
        /// Scratch value in ShowSkillDetail: it holds the current level, then the next level, then
        /// each level of the one-key gold total in turn.
        /// </summary>
        private LevelVo levVO;//技能等级
        /// <summary>
        /// selItem is the highlighted list item; selSkill is re-read from SkillManager by that
        /// item's skill id only when ShowSkillDetail runs, and it is the id the request handlers
        /// send.
        /// </summary>
        private SkillListItem selItem;//选中的技能
        private SkillVo selSkill;//选中的技能id

        public override void OnAwake()
        {
            // These texts are placeholders: initUI clears labName and the need fields, and
            // ShowSkillDetail overwrites the rest once a skill is selected.
            labName.text = LanguageManager.Instance.GetValueByKey("LABLE_281");
            transform.FindChild("Anchor/offset/right/labNow").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_281");
            txtNowLV.text = LanguageManager.Instance.GetValueByKey("LABLE_266");
            txtNowCD.text = LanguageManager.Instance.GetValueByKey("LABLE_267");
            labNowDes.text = LanguageManager.Instance.GetValueByKey("LABLE_269");
            transform.FindChild("Anchor/offset/right/labeNxt").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_270");
            txtNextLV.text = LanguageManager.Instance.GetValueByKey("LABLE_271");
            txtNextCD.text = LanguageManager.Instance.GetValueByKey("LABLE_272");
            labNextDes.text = LanguageManager.Instance.GetValueByKey("LABLE_274");
            transform.FindChild("Anchor/offset/right/labNeedLV").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_275");
            transform.FindChild("Anchor/offset/right/labNeedGold").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_276");
            transform.FindChild("Anchor/offset/right/btnUpgrd/labeNxt").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_277");
            transform.FindChild("Anchor/offset/right/btnOneKeyUpgrade/labeNxt").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("UPGREADE_ONE_KEY");
            transform.FindChild("Anchor/offset/left/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_280");
            base.OnAwake();
        }
		public override void OnStart()
		{
            base.OnStart();
            // initUI must come before ShowSkillDetail, because building the list is what sets
            // selItem; with no skills selItem stays null and ShowSkillDetail returns at once.
            initUI();
            SkillManager.Instance.GetEquipSkill();
            ShowSkillDetail();
            // All three handlers send command 15303 for selSkill and differ only in type: 0
            // upgrade, 1 one-key upgrade, 3 equip.
            btnEquip.gameObject.AddComponent<UIEventListener>().onClick = OnEquipSkill;
            btnUpgrd.gameObject.AddComponent<UIEventListener>().onClick = OnGradeSkill;
            btnOneKeyUpgrade.gameObject.AddComponent<UIEventListener>().onClick = OneKeyUpdateSkill;
		}
        private void initUI()
        {
            labName.text = string.Empty;
            txtNeedLV.text = string.Empty;
            txtNeedGold.text = string.Empty;
            txtNeedGold2.text = string.Empty;

            delegateskill = HUD.DelegateClass.DelegateSkill.Instance;
            // Registers changeSkill as the drop callback; OnClose removes it together with the
            // server-data subscription, so the two must stay paired.
            delegateskill.AddChangeSkillFun(new HUD.DelegateClass.DelegateSkill.DelegateChangeSkill(changeSkill));
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            ShowSkillList();
        }
        /// <summary>
        /// 从SkillManager获取数据并显示技能列表
        /// </summary>
        private void ShowSkillList()
        {
            // List order is active-skill ids first, then passive-skill ids, then any other player
            // skill with a nonzero acttype; a skill whose acttype is 0 appears only if one of the
            // id lists names it.
            skillList = new List<SkillListItem>();
            List<SkillVo> skillListVo = new List<SkillVo>();

            //先将主动技能放在一列
            foreach (int id in SkillManager.Instance.ZDSkillIds)
            {
                SkillVo skillVo = SkillManager.Instance.GetPlayerSkillById(id);
                skillListVo.Add(skillVo);
            }
            //再将被动技能放在一列
            foreach (int id in SkillManager.Instance.BDSkillIds)
            {
                SkillVo skillVo = SkillManager.Instance.GetPlayerSkillById(id);
                skillListVo.Add(skillVo);
            }
            //在将人物基础技能放在一列
            foreach (SkillVo skillVO in SkillManager.Instance.PlayerSkillList.Values)
            {
                if (skillVO.acttype == 0)
                {
                    continue;
                }
                // Keeps a skill already added through an id list from appearing twice.
                if (!skillListVo.Contains(skillVO))
                {
                    skillListVo.Add(skillVO);
                }
            }
            foreach (SkillVo skillVo in skillListVo)
            {
                // Each item is parented under the table, reset to zero local position and unit
                // scale, and given a UIDragScrollView so drags on it scroll scrollView; the table
                // lays the items out once repositionNow is set below.
                SkillListItem skillItem = ResourcesManager.Instance.InstantiateHUDObject("SkillListItem").GetComponent<SkillListItem>();
                Transform itemTransform = skillItem.transform;
                skillItem.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
                itemTransform.parent = listContent.transform;
                itemTransform.localPosition = new Vector3(0f, 0f, 0f);
                itemTransform.localScale = Vector3.one;
                skillItem.SetData(skillVo);
                skillItem.GetComponent<UIEventListener>().onClick = OnSelSkill;
                // The first item gets auto-selected; on a rebuild the item of the selected skill
                // takes the selection again.
                if (selItem == null || (selSkill != null && skillVo.id == selSkill.id)) OnSelSkill(skillItem.gameObject);
                skillList.Add(skillItem);
            }
            listContent.repositionNow = true;
        }
        /// <summary>
        /// 接收服务端的数据
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <param name="data">用于序列化的数据对象</param>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Both cases refresh the selected item before redrawing the detail, so the list entry
            // and the panel show the same data.
            switch (cmd)
            {
                // The 15303 reply is read as SCMD15010; type 3 matches the equip request from
                // OnEquipSkill and is the only type that rebuilds the list, while other types play
                // the sound with id 1139.
                case 15303:
                    SCMD15010 scmd_15010 = (SCMD15010)data;
                    if (selItem != null) selItem.ReFresh();
                    if (scmd_15010.type != 3)
                    {
                        Audio.AudioManager.Instance.PlaySound(Audio.SoundsManager.Instance.GetAudioVoById(1139), gameObject);
                    }
                    else
                    {
                        // 技能列表刷新
                        foreach (SkillListItem item in skillList)
                        {
                            // selItem still points at a destroyed item here; ShowSkillList
                            // selects the rebuilt item of the same skill.
                            Destroy(item.gameObject);
                        }
                        skillList.Clear();
                        ShowSkillList();
                    }
                    ShowSkillDetail();
                    break;
                case 30014:
                    //技能招数的数据
                    if (selItem != null) selItem.ReFresh();
                    ShowSkillDetail();
                    break;
            }
        }
        /// <summary>
        /// 技能升级
        /// </summary>
        private void OnGradeSkill(GameObject obj)
        {
            // Nothing is sent while no skill is selected; the panel changes only when the server
            // reply arrives, not on the click itself.
            if (selSkill != null)
            {
                CCMD15303 cmd_15303 = new CCMD15303();
                cmd_15303.id = selSkill.id;
                cmd_15303.type = 0;
                SendDataToServer(15303, cmd_15303);
            }
        }
        /// <summary>
        /// 技能装备
        /// </summary>
        private void OnEquipSkill(GameObject obj)
        {
            if (selSkill != null)
            {
                CCMD15303 cmd_15303 = new CCMD15303();
                cmd_15303.id = selSkill.id;
                cmd_15303.type = 3;
                SendDataToServer(15303, cmd_15303);
            }
        }
        /// <summary>
        /// 一键升级技能
        /// </summary>
        private void OneKeyUpdateSkill(GameObject obj)
        {
            if (selSkill != null)
            {
                CCMD15303 cmd_15303 = new CCMD15303();
                cmd_15303.id = selSkill.id;
                cmd_15303.type = 1;
                SendDataToServer(15303, cmd_15303);
            }
        }
        /// <summary>
        /// 选择某一技能
        /// </summary>
        private void OnSelSkill(GameObject go)
        {
            // Only one item is highlighted at a time, so the previous one is deselected first; go
            // must carry a SkillListItem, as every item built by ShowSkillList does.
            if (selItem != null)
            {
                selItem.OnSelect(false);
            }
            selItem = go.GetComponent<SkillListItem>();
            selItem.OnSelect(true);
            ShowSkillDetail();
        }
        /// <summary>
        /// 开始拖动技能
        /// </summary>
        private void StartDrag()
        {
            if (dragItem != null)
            {
                dragItem.enabled = true;
            }
        }
        /// <summary>
        /// 放下技能，检查是否进行技能交换。
        /// </summary>
        /// <param name="skillid">技能id</param>
        /// <param name="vec3">位置</param>
        private void changeSkill(int skillid, Vector3 vec3)
        {
            // A drop hits an icon when it lies within 0.2 world units of the icon's position on
            // both x and y, e.g. a drop at (1.1, 0.95) hits an icon at (1.0, 1.0); every icon in
            // range gets the skill texture, not just the first.
            UITexture iconItem = null;
            for (int i = 0; i < skillIcons.Count; i++)
            {
                iconItem = skillIcons[i];
                Vector3 vect = vec3 - iconItem.transform.position;
                if (System.Math.Abs(vect.x) <= 0.2 && System.Math.Abs(vect.y) <= 0.2)
                {
                    iconItem.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_skill_3");
                }
            }
        }
        /// <summary>
        /// 显示技能信息
        /// </summary>
        private void ShowSkillDetail()
        {
            if (selItem == null) return;
            
            // Reading the record back from SkillManager by id shows its current data; if
            // SkillManager has none, nothing below runs and the previous text stays.
            selSkill = SkillManager.Instance.GetPlayerSkillById(selItem.skillVo.id);
            if (selSkill != null)
            {
                //当前技能信息
                levVO = SkillManager.Instance.GetLevelVo(selSkill, selSkill.level);
                labName.text = selSkill.name;
                // The bracketed hex codes are NGUI color markup closed by [-]; the current level
                // and the next level use different colors.
                txtNowLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[34a4e0]" + selSkill.level + "[-]";
                txtNowCD.text = levVO == null ? string.Empty : LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME") + "[34a4e0]" + levVO.cd + "[-]";
                labNowDes.text = levVO == null ? string.Empty : levVO.deatil;
                //下一等级技能信息
                levVO = SkillManager.Instance.GetLevelVo(selSkill, selSkill.nextLevel);
                txtNextLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[33cc00]" + selSkill.nextLevel + "[-]";
                txtNextCD.text = levVO == null ? string.Empty : LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME")+  "[33cc00]" + levVO.cd + "[-]";
                labNextDes.text = levVO == null ? string.Empty : levVO.deatil;
                //需求等级显示
                txtNeedLV.text = levVO == null ? "0" : levVO.playerLevel.ToString();
                //下一级需求金币
                txtNeedGold.text = levVO == null ? "0" : levVO.gold.ToString();
                // Need level and gold come from the next-level data, falling back to "0";
                // txtNeedGold2 starts as that gold and the loop below replaces it with the one-key
                // total once any level is found.
                txtNeedGold2.text = txtNeedGold.text;

                //全升级需要的金币
                int totalGold = 0;
                // For each level from the skill's level up to the role's level, the gold of the
                // level after it is divided by 200, rounded up with a floor of 1, and summed.
                // Example: skill level 3, role level 4, gold 450 for level 4 and 0 for level 5
                // gives ceil(2.25)=3 plus max(0,1)=1, so 4. Levels without data add nothing.
                for (int lvl = selSkill.level; lvl < RoleManager.Instance.roleBaseInfo.level + 1; lvl++)
                {
                    levVO = SkillManager.Instance.GetLevelVo(selSkill, lvl + 1);
                    if (levVO != null)
                    {
                        int gold = Mathf.CeilToInt(levVO.gold / 200f);
                        gold = gold >= 1 ? gold : 1;
                        totalGold += gold;

                        txtNeedGold2.text = totalGold.ToString();
                    }
                }

                // 装备部分
                if (selSkill.status == 1)
                {
                    btnEquip.transform.FindChild("labeNxt").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL8");                   
                }
                else
                {
                    btnEquip.transform.FindChild("labeNxt").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");
                }
                // Skills with acttype 0 hide the equip button and move the upgrade button into its
                // place; others show it again and put the upgrade button back at a fixed position,
                // so switching between the two kinds restores the layout.
                if (selSkill.acttype == 0)//被动技能
                {
                    btnEquip.gameObject.SetActive(false);

                    btnUpgrd.transform.localPosition = btnEquip.transform.localPosition;
                    needGold.transform.localPosition = new Vector3(150, -423);
                }
                else
                {
                    btnEquip.gameObject.SetActive(true);

                    btnUpgrd.transform.localPosition = new Vector3(183, -481);
                    needGold.transform.localPosition = new Vector3(150, -423);
                }
            }
        }
        public override void OnClose(GameObject button)
        {
            // Removes both registrations made in initUI, so the NetManager and DelegateSkill
            // instances stop referencing this closed window.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            delegateskill.RemoveChangeFun(new HUD.DelegateClass.DelegateSkill.DelegateChangeSkill(changeSkill));
            delegateskill = null;
            base.OnClose(button);
        }
    }
}
