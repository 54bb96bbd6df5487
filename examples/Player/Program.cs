// The start: does Unity's part for this game. It builds the scenes that the code loads, runs the
// frame loop, and delivers taps: a line on standard input names a UI object and taps its button
// ("back" is the Android back key). It ends on Application.Quit, end of input, or after the frame
// count given as the first argument. A name may be a path such as NormalDungeon1/SkillSlot1.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        int maxFrames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;

        SceneManager.RegisterBuilder("Logo", Scenes.BuildLogo);
        SceneManager.RegisterBuilder("Game", Scenes.BuildGame);
        SceneManager.LoadScene("Logo");

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line.Trim());
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        for (int frame = 0; frame < maxFrames && !Player.QuitRequested; frame++)
        {
            Player.Frame();
            if (frame % 300 == 0) Screen();
            while (lines.TryTake(out string name)) if (name.Length > 0) Tap(name);
            if (lines.IsCompleted) break;
            Thread.Sleep(5);
        }
        Player.Quit();
        return 0;
    }

    // Nothing is drawn; every five seconds of game time the texts of the main labels stand in for the screen.
    static readonly string[] sScreenLabels = { "GoldLabel", "CashLabel", "StageLabel", "HpLabel", "mBottomDPSLabel" };

    static void Screen()
    {
        var screen = new System.Text.StringBuilder();
        foreach (string name in sScreenLabels)
        {
            GameObject label = GameObject.Find(name);
            if (label != null) screen.Append(" " + name + "=" + label.GetComponent<UILabel>().text);
        }
        if (screen.Length > 0) Debug.Log("[screen]" + screen);
    }

    static void Tap(string name)
    {
        if (name == "back")
        {
            Input.PressKey(KeyCode.Escape);
            return;
        }
        string[] path = name.Split('/');
        GameObject target = GameObject.Find(path[0]);
        for (int i = 1; i < path.Length && target != null; i++)
        {
            Transform child = target.transform.Find(path[i]);
            target = child == null ? null : child.gameObject;
        }
        UIButton button = target == null ? null : target.GetComponent<UIButton>();
        Debug.Log(button != null && button.Tap() ? "[tap] " + name : "[tap] no active button named " + name);
    }
}
