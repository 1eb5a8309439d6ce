/*
 * Login request with no fields, and its reply carrying the player's role, skills, map progress and
 * friends; both derive from BaseCommand.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.map;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// 登录
    /// </summary>
    public class CCMD10001 : BaseCommand
    {
    }

    /// <summary>
    /// 登录回复：角色、技能、地图进度
    /// </summary>
    public class SCMD10001 : BaseCommand
    {
        public PlayerBaseVo role;
        public List<SkillVo> skills;
        public List<MapVO> maps;
        public List<PlayerBaseVo> friends;
    }
}
