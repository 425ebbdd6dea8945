/*
 * Turns each command line into input for some number of engine frames and reports the screen
 * afterwards. Run checks the words and converts seconds to frames at the fixed step. Before every
 * frame it sets the keys, mouse or touch in the shared Input fields, and it clears them after the
 * last frame so nothing stays held into the next command. Show reads the GUI draws kept from the
 * last frame and the player's transform. Map instead reads the live scene objects onto the tile
 * grid and plays no frame.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the scene from typed commands, one a line, as the engine's player loop would from the
/// keyboard, mouse and touch screen, and tells what the screen shows after each.
/// </summary>
public class Session
{
    public const string Help =
        "commands: wait S | press KEY | hold KEY S | click X Y | mouse X Y S | touch X Y S | map\n" +
        "  S seconds; KEY a key name (Z, E, Escape, LeftArrow, UpArrow, RightArrow, DownArrow);\n" +
        "  X Y a point on the 800x600 screen, origin top left\n";

    public readonly Main main = Scene.Build();

    public string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0, y = 0, seconds = 0;
        KeyCode key = KeyCode.None;
        // Each command needs its exact word count, and seconds and coordinates must parse as
        // non-negative numbers. Any mismatch, an empty line included, returns the help with no
        // frame played.
        bool ok = w.Length > 0 && (w[0] switch {
            "wait" => w.Length == 2 && Number(w[1], out seconds),
            "press" => w.Length == 2 && Key(w[1], out key),
            "hold" => w.Length == 3 && Key(w[1], out key) && Number(w[2], out seconds),
            "click" => w.Length == 3 && Number(w[1], out x) && Number(w[2], out y),
            "mouse" or "touch" => w.Length == 4 && Number(w[1], out x) && Number(w[2], out y) && Number(w[3], out seconds),
            "map" => w.Length == 1,
            _ => false
        });
        if (!ok)
            return Help;
        if (w[0] == "map")
            return Map();

        // Seconds become whole frames at the fixed 0.02 step. For example, wait 1 plays 50 frames.
        // Wait 0.01 gives 0.5, which rounds to even 0, so no frame plays and the previous frame's
        // screen is shown again.
        int frames = w[0] == "press" || w[0] == "click" ? 1 : (int)Math.Round(seconds / Time.deltaTime);
        // Commands give y from the top, while Input wants it from the bottom. Click 100 50 becomes
        // (100, 550), and GUI.Button computes 600 - 550 = 50 to test its rect.
        Vector3 point = new Vector3(x, Screen.height - y, 0);
        for (int i = 0; i < frames; i++)
        {
            Input.keys.Clear();
            Input.keysDown.Clear();
            if (key != KeyCode.None)
            {
                Input.keys.Add(key);
                if (i == 0)
                    Input.keysDown.Add(key);
            }
            Input.mouseButton = w[0] == "click" || w[0] == "mouse";
            Input.mouseButtonDown = Input.mouseButton && i == 0;
            if (Input.mouseButton)
                Input.mousePosition = point;
            Input.touches = w[0] == "touch" ? new[] { new Touch { position = new Vector2(point.x, point.y) } } : new Touch[0];
            Engine.Frame();
        }
        Input.keys.Clear();
        Input.keysDown.Clear();
        Input.mouseButton = Input.mouseButtonDown = false;
        Input.touches = new Touch[0];
        return Show();
    }

    static bool Number(string text, out float value)
    {
        // Invariant culture makes 0.5 parse the same on every machine; negative values and NaN
        // fail the >= 0 test.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0;
    }

    static bool Key(string text, out KeyCode key)
    {
        // Names match without regard to case. A number such as 3 parses too, but IsDefined drops
        // values outside the enum, and None is refused.
        return Enum.TryParse(text, true, out key) && key != KeyCode.None && Enum.IsDefined(key);
    }

    /// <summary>The labels, buttons and images of the last frame that are on screen and not clear, the fade overlay and the player.</summary>
    string Show()
    {
        StringBuilder s = new StringBuilder();
        foreach (GUI.Draw d in GUI.draws)
        {
            string rect = string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0}, {3:0})", d.rect.x, d.rect.y, d.rect.width, d.rect.height);
            // An entry whose text is fade, as the fade texture's name is, is printed with its
            // alpha even when clear. Other entries with zero alpha, or ending left of x = 0, are
            // skipped.
            if (d.text == "fade")
                s.AppendFormat(CultureInfo.InvariantCulture, "fade {0:0.00}\n", d.alpha);
            else if (d.alpha <= 0 || d.rect.x + d.rect.width <= 0)
                continue;
            else if (d.kind == "label")
                s.Append("label \"" + string.Join(" / ", (d.text ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries)) + "\"\n");
            else if (d.kind == "button")
                s.Append("button \"" + d.text + "\" " + rect + "\n");
            else
                s.Append("image " + d.text + " " + rect + "\n");
        }
        Transform hero = main.playerContainer;
        Vector3 facing = hero.rotation * new Vector3(0, 0, 1);
        s.AppendFormat(CultureInfo.InvariantCulture, "player at ({0:0.00}, {1:0.00}) facing ({2:0.0}, {3:0.0})\n",
            hero.position.x, hero.position.z, facing.x, facing.z);
        return s.ToString();
    }

    /// <summary>The floor from above, +z up: # wall, . floor, ? question pole, E exit, b books, v vase, @ player.</summary>
    string Map()
    {
        // marks and names share indexes, and the higher index wins a cell, so a wall beats floor
        // and the player beats everything.
        const string marks = " .#bv??E@";
        string[] names = { "", "floor", "wall", "books", "vase", "vertical pole", "horizontal pole", "exit" };
        DungeonManager dungeon = main.DM;
        int[,] grid = new int[dungeon.DungeonFloorWidth, dungeon.DungeonFloorHeight];
        foreach (GameObject g in Engine.scene)
        {
            // Names not in the list give -1 and are dropped. Prefabs are out of the scene, so only
            // clones and live objects are counted.
            int mark = g == main.playerContainer.gameObject ? 8 : Array.IndexOf(names, g.name.Replace("(Clone)", ""));
            // A piece at x = 4, z = 6 with tile size 2 lands in column 2, row 3.
            int col = (int)Math.Round(g.transform.position.x / dungeon.TileSize);
            int row = (int)Math.Round(g.transform.position.z / dungeon.TileSize);
            if (mark > 0 && col >= 0 && row >= 0 && col < grid.GetLength(0) && row < grid.GetLength(1))
                grid[col, row] = Math.Max(grid[col, row], mark);
        }
        StringBuilder s = new StringBuilder();
        for (int row = grid.GetLength(1) - 1; row >= 0; row--)
        {
            for (int col = 0; col < grid.GetLength(0); col++)
                s.Append(marks[grid[col, row]]);
            s.Append('\n');
        }
        return s.ToString();
    }
}
