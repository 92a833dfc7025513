using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part of the game: the frame loop, the touch and the on-screen buttons, and what the
/// screen shows as one line of text.
/// </summary>
public class Game
{
    public const float FrameTime = 0.02f;
    public GameManager gm;
    public ObjManager objManager;
    public UpgradeMenu menu;
    public GameObject gameScene;

    public static void play(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command; returns the lines it prints.</summary>
    public List<string> run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var printed = new List<string>();
        float number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "wait":
                for (int s = 1; s <= Math.Ceiling(number(1)); s++)
                {
                    play(Math.Min(1, number(1) - s + 1));
                    printed.Add(state());
                }
                return printed;
            case "press":
            case "move":
                Engine.Touch(Camera.main.WorldToScreenPoint(new Vector3(number(1), number(2), 0)), true);
                break;
            case "release":
                Engine.Touch(Input.mousePosition, false);
                break;
            case "click" when words.Length > 1:
                click(words[1]);
                break;
            default:
                printed.Add("commands: wait S | press X Y | move X Y | release | click upgrade|prev|next|button|back");
                return printed;
        }
        play(FrameTime);
        printed.Add(state());
        return printed;
    }

    void click(string button)
    {
        GameObject mainMenu = objManager.mainMenu;
        if (button == "upgrade" && mainMenu.activeInHierarchy)
        {
            mainMenu.SetActive(false);
            menu.gameObject.SetActive(true);
        }
        if (!menu.gameObject.activeInHierarchy) return;
        if (button == "prev") menu.prevTank();
        if (button == "next") menu.nextTank();
        if (button == "button") menu.handleButton();
        if (button == "back")
        {
            menu.gameObject.SetActive(false);
            mainMenu.GetComponent<MainMenu>().show();
        }
    }

    static IEnumerable<Transform> live(string pool) =>
        PoolManager.Pools[pool].spawned.Where(t => t.GetComponent<SpriteRenderer>().enabled);

    /// <summary>The texts of the labels that show under an object, each in quotes.</summary>
    static string labels(GameObject screen)
    {
        var texts = new List<string>();
        for (int i = 0; i < screen.transform.childCount; i++)
        {
            GameObject child = screen.transform.GetChild(i).gameObject;
            if (!child.activeSelf) continue;
            string text = child.GetComponent<Text>()?.text ?? child.GetComponent<TMP_Text>()?.text;
            if (text != null) texts.Add("\"" + text + "\"");
            texts.Add(labels(child));
        }
        return string.Join(" ", texts.Where(t => t != ""));
    }

    public string state()
    {
        Vector3 tank = gm.player.transform.position;
        var shown = new List<string>();
        if (objManager.mainMenu.activeInHierarchy) shown.Add("menu " + labels(objManager.mainMenu));
        if (gameScene.activeInHierarchy) shown.Add("game");
        if (menu.gameObject.activeInHierarchy)
        {
            string choice = menu.locked.activeSelf ? "locked" : menu.purchaseText.activeSelf ? "purchase" : "use";
            shown.Add($"upgrade tank {menu.currTank + 1}/{menu.tanks.tanks.Count} {choice} {labels(menu.gameObject)}");
        }
        string bosses = string.Join(",", live("Bosses").Select(b =>
        {
            Component boss = b.GetComponent(typeof(MonoBehaviour));
            return boss.name.Replace("(Clone)", "") + " " + boss.GetType().GetField("health").GetValue(boss);
        }));
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} [{1}] tank=({2:0.00},{3:0.00}) shooting={4} kills={5} diamonds={6} level={7} magnet={8} enemies={9} hazards={10} bosses=[{11}]",
            Time.time, string.Join(" | ", shown), tank.x, tank.y, gm.player.startShooting ? "on" : "off", gm.kills,
            gm.currDiamondsAvail, gm.level, gm.player.hasMagnet ? "on" : "off", live("Enemies").Count(),
            PoolManager.Pools["Hazards"].spawned.Count, bosses);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "pools")
        {
            demo(Scenes.poolDemos, 12);
            demo(Scenes.poolMakerDemo, 9);
            return;
        }
        Game game = Scenes.game();
        Game.play(Game.FrameTime);
        Console.WriteLine(game.state());
        string line;
        while ((line = Console.ReadLine()) != null)
            foreach (string printed in game.run(line)) Console.WriteLine(printed);
        PlayerPrefs.Save();
    }

    static void demo(Action build, int seconds)
    {
        Engine.Clear();
        build();
        for (int s = 1; s <= seconds; s++)
        {
            Game.play(1);
            Console.WriteLine($"t={s}: " + string.Join(", ", PoolManager.Pools.Values.Select(p =>
                $"{p.poolName} {p.spawned.Count} spawned {p.despawned.Count} despawned")));
        }
    }
}
