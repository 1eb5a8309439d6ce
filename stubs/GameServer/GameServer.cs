// Stand-in for the game's server: an in-process server that keeps one account in memory (read from the
// account files beside this one) and answers the client's requests through NetManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.map;

public delegate void RequestHandler(BaseCommand data);

public partial class GameServer
{
    private static GameServer _instance;

    public static GameServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameServer();
            }
            return _instance;
        }
    }

    public Dictionary<int, RequestHandler> handlers = new Dictionary<int, RequestHandler>();
    public PlayerBaseVo role;
    public List<SkillVo> skills;
    public List<MapVO> maps;

    private GameServer()
    {
        role = LoadAccount<PlayerBaseVo>("Role")[0];
        skills = LoadAccount<SkillVo>("Skills");
        maps = LoadAccount<MapVO>("Maps");
        handlers[10001] = OnLogin;
        RegisterChat();
        RegisterSkill();
        RegisterDrop();
    }

    partial void RegisterChat();
    partial void RegisterSkill();
    partial void RegisterDrop();

    public void Request(int cmd, BaseCommand data)
    {
        RequestHandler handler;
        if (handlers.TryGetValue(cmd, out handler))
        {
            handler(data);
        }
    }

    public void Reply(int cmd, BaseCommand data)
    {
        NetManager.Instance.Receive(cmd, data);
    }

    public List<T> LoadAccount<T>(string file) where T : new()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", file + ".txt");
        return ResourcesManager.Instance.ParseTable<T>(File.ReadAllText(path));
    }

    /// <summary>A copy for the client, so that the client's changes don't touch the account.</summary>
    public T Copy<T>(T vo)
    {
        return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vo, null);
    }

    private void OnLogin(BaseCommand data)
    {
        SCMD10001 reply = new SCMD10001();
        reply.role = Copy(role);
        reply.skills = skills.ConvertAll<SkillVo>(Copy);
        reply.maps = maps.ConvertAll<MapVO>(Copy);
        reply.friends = LoadAccount<PlayerBaseVo>("Friends");
        Reply(10001, reply);
    }
}
