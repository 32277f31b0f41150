/*
 * Turns each typed command into the input the engine's player would give (a wait, a background
 * tap, a wired button's method call made by reflection, a key release, an alert press or a scene
 * load), then advances one frame of 1/60 s. Targets are found with FindObjectOfType, so only
 * active objects are reached, and a missing one raises ArgumentException. State builds a text
 * snapshot: ring contents from GameLevel, the current and next orb from the children of
 * CircleRotate and NextObject, and HUD texts looked up by object name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using EasyMobile;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine player's part for typed commands, one a line, and prints the scene's state.
/// </summary>
public static class Player
{
    const float Frame = 1f / 60;

    /// <summary>Runs one command; every command but wait is followed by one frame.</summary>
    public static void Do(string line)
    {
        // RemoveEmptyEntries makes repeated spaces harmless, but a line of spaces alone gives an
        // empty array and words[0] throws.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same under any locale; the early
                // return skips the frame that follows every other command.
                EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "tap":
                ((Background)Active(typeof(Background))).OnPointerClick(new PointerEventData());
                break;
            case "click":
                Click(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "key":
                // The key name is matched ignoring case, so "escape" gives KeyCode.Escape.
                EngineHost.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "alert":
                // current is null when no alert is showing, so pressing then throws.
                MobileNativeAlert.current.Press(int.Parse(words[1]));
                break;
            case "load":
                SceneManager.LoadScene(words[1]);
                break;
            default:
                throw new ArgumentException("unknown command: " + words[0]);
        }
        EngineHost.Frame(Frame);
    }

    /// <summary>What a button wired in a scene does: calls the public method of the active component.</summary>
    static void Click(string component, string method, string[] args)
    {
        var target = Active(Type(component));
        // Picks the first public method with this name and as many parameters as arguments were
        // typed; with no match, First throws InvalidOperationException.
        var info = target.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length);
        // A parameter of a UnityEngine.Object type takes its word as a type name and receives the
        // active object of that type; any other word is converted, so "3" becomes the int 3 for an
        // int parameter.
        var values = info.GetParameters().Select((p, i) => typeof(Object).IsAssignableFrom(p.ParameterType)
            ? Object.FindObjectOfType(Type(args[i]))
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // An exception inside the called method arrives wrapped in TargetInvocationException,
        // which is why Program prints the inner message.
        info.Invoke(target, values);
    }

    static Object Active(Type type)
    {
        return Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);
    }

    static Type Type(string name)
    {
        // Searches the game's assembly before the engine's and takes the first type whose simple
        // name matches, whatever its namespace.
        return new[] { typeof(GamePlay).Assembly, typeof(Object).Assembly }.SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no component " + name);
    }

    public static CircleColor Current()
    {
        var rotate = Object.FindObjectOfType<CircleRotate>();
        // Unity's bool conversion is false for a missing or destroyed object, which then gives
        // null.
        return rotate ? Orb(rotate.transform) : null;
    }

    public static CircleColor Next()
    {
        var next = Object.FindObjectOfType<NextObject>();
        return next ? Orb(next.transform) : null;
    }

    static CircleColor Orb(Transform parent)
    {
        // Only direct children are checked, and the first carrying CircleColor wins.
        foreach (Transform child in parent)
        {
            var orb = child.GetComponent<CircleColor>();
            if (orb) return orb;
        }
        return null;
    }

    /// <summary>
    /// "." stands for an empty slot or no orb.
    /// </summary>
    static string Number(CircleColor orb) { return orb ? orb.number.ToString() : "."; }

    static string Text(string name)
    {
        var go = GameObject.Find(name);
        // A missing object gives an empty string; an object found without a Text component would
        // throw.
        return go ? go.GetComponent<Text>().text : "";
    }

    public static string State()
    {
        var state = new StringBuilder("scene: " + EngineHost.scene + "\n");
        var level = Object.FindObjectOfType<GameLevel>();
        // Each ring prints one number or "." per slot, in list order, for example "ring 0: 3 . 5".
        if (level && level.circleList != null)
            for (int ring = 0; ring < level.circleList.Count; ring++)
                state.Append("ring " + ring + ": " + string.Join(" ", level.circleList[ring].Select(c => Number(c.GetChild()))) + "\n");
        var gamePlay = Object.FindObjectOfType<GamePlay>();
        if (gamePlay)
        {
            state.Append("orb: " + Number(Current()) + "  next: " + Number(Next()) + "\n");
            state.Append("laps: " + gamePlay.gameHud.lapsText.text + "  score: " + Text("Score") + "  combo: " + Text("Combo")
                + "  discards: " + gamePlay.discardText.text + "\n");
            // Swap counts as locked when either lock overlay is active.
            state.Append("swap: " + (gamePlay.locked.activeSelf || gamePlay.lockedAd.activeSelf ? "locked" : "unlocked")
                + "  buttons: " + (gamePlay.discard.GetComponent<Button>().interactable ? "interactable" : "not interactable") + "\n");
        }
        // Only the menu scene builds LevelText, so this line appears there alone.
        if (GameObject.Find("LevelText")) state.Append("level: " + Text("LevelText") + "\n");
        return state.ToString();
    }
}
