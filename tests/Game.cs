/*
 * Test harness: Game boots the game by adding a MainManager object and running 0.1 s of frames
 * unless MainManager.Instance is already set, then lets tests run frames, find objects by path and
 * call a button's onClick directly. GameTest, the base of the test classes, records the HUD root's
 * children before each test; Dispose resets timeScale, swaps any stage scene back to a HomeScene
 * and closes or destroys active HUD objects the test added. Parallel runs are disabled since all
 * tests share one game and its static state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse;
using BralaVio.FightCorpse.Scene;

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

/// <summary>A test starts on the home screen and, even when it fails, leaves it as it found it: the stage left, its windows closed.</summary>
public class GameTest : IDisposable
{
    private List<Transform> before = new List<Transform>();

    public GameTest()
    {
        Game.Boot();
        foreach (Transform child in HUDManager.mRoot.transform)
        {
            before.Add(child);
        }
    }

    public virtual void Dispose()
    {
        Time.timeScale = 1;
        if (!(SceneManager.Instance.CurrentSence is HomeScene))
        {
            SceneManager.Instance.CurrentSence.Dispose();
            SceneManager.Instance.CurrentSence = new HomeScene();
        }
        foreach (Transform child in HUDManager.mRoot.transform)
        {
            BaseWindow window = child.GetComponent<BaseWindow>();
            if (child.gameObject.activeSelf && !before.Contains(child) && !(window is BralaVio.FightCorpse.HUD.Windows.HomeInfoWindow))
            {
                if (window != null)
                {
                    window.Close();
                }
                else
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }
        }
        // These frames let Close and Destroy finish, since the player loop runs destroys at the
        // end of each step.
        Game.Run(0.1f);
    }
}
