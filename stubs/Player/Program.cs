// A stand-in for Unity's player: it starts the game and runs it from commands typed on standard
// input, then prints what the game showed and played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

static class Program
{
    const string Usage = "commands: key NAME | hold NAME SECONDS | click X Y | wait SECONDS | look";
    static Dictionary<TextMeshProUGUI, string> shown = new Dictionary<TextMeshProUGUI, string>();

    static void Main()
    {
        Host.Load(typeof(Computer).Assembly);
        Host.Frame();
        Report();
        string line;
        while((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Run(words);
            }
            catch(Exception e) when(e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
            }
            Report();
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Run(string[] words)
    {
        // Time moves only through these commands: key and click run one frame of 1/60 second, hold
        // and wait run frames until the seconds are used, and look or an unknown command run none,
        // whereas a Unity player runs frames continuously.
        switch(words.FirstOrDefault())
        {
            case "key":
                Host.Press(Enum.Parse<KeyCode>(words[1]));
                Host.Frame();
                break;
            case "hold":
                Host.Hold(Enum.Parse<KeyCode>(words[1]), Number(words[2]));
                break;
            case "click":
                Host.Click(Number(words[1]), Number(words[2]));
                Host.Frame();
                break;
            case "wait":
                Host.Run(Number(words[1]));
                break;
            case "look":
                foreach(var r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.isVisible))
                {
                    var p = Camera.main.WorldToScreenPoint(r.transform.position);
                    Console.WriteLine("{0}: {1} at {2:0}, {3:0}", r.gameObject.name, r.sprite?.name, p.x, p.y);
                }
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    /// <summary>
    /// Prints the texts that appeared or changed and the sounds played since the last report.
    /// </summary>
    static void Report()
    {
        foreach(var t in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            if((shown.GetValueOrDefault(t) ?? "") != t.text)
            {
                shown[t] = t.text;
                Console.WriteLine(t.gameObject.name + ": " + t.text.Replace("\r", "").Replace("\n", " / "));
            }
        }
        foreach(var source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            if(source.played.Count > 0)
            {
                Console.WriteLine("sounds: " + string.Join(", ", source.played.GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
                source.played.Clear();
            }
        }
    }
}
