using UnityEngine;
using BralaVio.FightCorpse;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game once through MainManager, as Unity would, and drives it frame by frame.</summary>
public static class Game
{
    public static void Boot()
    {
        Time.timeScale = 1;
        if (MainManager.Instance == null)
        {
            new GameObject("MainManager").AddComponent<MainManager>();
            PlayerLoop.Run(0.1f);
        }
    }

    public static void Run(float seconds)
    {
        PlayerLoop.Run(seconds);
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    public static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        UIEventListener.Get(go).onClick(go);
    }
}
