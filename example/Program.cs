// The example host: plays Unity's part for the game's scripts. It builds the scenes in code
// (Scenes.cs), runs the stand-in's frame loop and turns typed lines into the player's input.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.SceneLoaded += name => Console.WriteLine("scene " + name + " loaded");
        Engine.LoadScene("Main");
        Engine.Step();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0) Host.Execute(line.Trim());
        }
    }
}

public static class Host
{
    private static GameObject s_gazeTarget;

    public static void Execute(string line)
    {
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        GameObject target = Engine.Find(argument, false) ?? Engine.Find(argument, true);
        bool active = target != null && target.activeInHierarchy;

        if (command == "wait" && float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
            Wait(seconds);
        else if (command == "key" && Enum.TryParse(argument, out KeyCode key))
            Engine.PressKey(key);
        else if (command == "show" && target != null)
            Console.WriteLine(Show(target));
        else if (command == "look" && active)
            Look(target);
        else if (command == "click" && active)
            Engine.Click(target);
        else if (command == "look" || command == "click" || command == "show")
            Console.WriteLine("no " + (command == "show" ? "" : "active ") + "object named '" + argument + "'");
        else
            Console.WriteLine("unknown command: " + line);
    }

    // The headset's gaze: the head keeps facing the object while it is active.
    public static void Look(GameObject target)
    {
        s_gazeTarget = target;
        Aim();
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Engine.FrameTime);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Aim();
            Engine.Step();
        }
    }

    private static void Aim()
    {
        Camera camera = Camera.main;
        if (s_gazeTarget == null || camera == null || !s_gazeTarget.activeInHierarchy)
            return;
        Vector3 direction = s_gazeTarget.transform.position - camera.transform.position;
        if (direction.magnitude > 0.01f)
            camera.transform.rotation = Quaternion.LookRotation(direction);
    }

    public static string Show(GameObject go)
    {
        List<string> parts = new List<string> { go.activeInHierarchy ? "active" : "inactive", "position " + go.transform.position };
        if (go.GetComponent<Text>() is Text text) parts.Add("text \"" + text.text.Replace("\n", "\\n") + "\"");
        if (go.GetComponent<Slider>() is Slider slider) parts.Add("slider " + slider.value.ToString("0.00"));
        if (go.GetComponent<CanvasGroup>() is CanvasGroup group) parts.Add("alpha " + group.alpha.ToString("0.00"));
        if (go.GetComponent<Image>() is Image image) parts.Add("color " + image.color);
        if (go.GetComponent<PlayerCharCtrl>() is PlayerCharCtrl player)
            parts.Add("state " + player.m_playerState + ", health " + Get(player, "m_nowHealth") + ", stamina " + ((float)Get(player, "m_nowStemina")).ToString("0.0"));
        if (go.GetComponent<EnemyCharCtrl>() is EnemyCharCtrl enemy)
            parts.Add("state " + enemy.m_enemyState + ", health " + Get(enemy, "m_nowHealth"));
        return go.name + ": " + string.Join(", ", parts);
    }

    // Reads a field of a script, private or inherited, by name.
    public static object Get(object target, string field)
    {
        return Scenes.Field(target.GetType(), field).GetValue(target);
    }
}
