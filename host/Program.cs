// The start: plays Unity's part for the game. Loads the start scene, then runs commands from
// standard input (wait S, click NAME, drag/move X Y, release, pause, resume, back, show, quit).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        SceneManager.LoadScene("Main");
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            Func<int, float> num = i => float.Parse(a[i], CultureInfo.InvariantCulture);
            switch (a[0])
            {
                case "wait": Engine.Run(num(1)); break;
                case "click": if (!Engine.Click(a[1])) Console.WriteLine("no active object " + a[1]); Engine.Step(); break;
                case "drag": Engine.TouchDown(num(1), num(2)); Engine.Step(); break;
                case "move": Engine.TouchMove(num(1), num(2)); Engine.Step(); break;
                case "release": Engine.TouchUp(); Engine.Step(); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "back": Android.AndroidPhone.Back(); Engine.Step(); break;
                case "show": Console.Write(Engine.Show()); break;
                case "quit": Engine.Quit(); return;
                default: Console.WriteLine("unknown command " + a[0]); break;
            }
        }
        Engine.Quit();
    }
}
