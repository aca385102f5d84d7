/*
 * Shared helpers that start the game anew for each test, drive it through Program with clicks,
 * taps and waits, and read back objects, texts and printed output. Start must run first: it resets
 * the engine and the singletons, points the persistent data path at a new temporary folder, writes
 * a saved GameData there if one is given, and captures the console before the game starts. The
 * other helpers search Engine.Objects, so they see only what the last Start built. Tests run one
 * at a time because all of this state is static and shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh, in its own data folder, and drives it the way the typed commands do.
static class World
{
    /// <summary>
    /// Receives all console output from the last Start on; Printed reads it and then empties it.
    /// </summary>
    public static StringWriter output;
    /// <summary>
    /// Path of the settings file in the current test's folder, for tests that check what was saved.
    /// </summary>
    public static string file;

    public static void Start(GameData saved = null)
    {
        // The singletons are cleared so that Program.Start builds and loads them again instead of
        // reusing the previous test's.
        Engine.Reset();
        GameSettings.settings = null;
        GameManager.instance = null;
        var folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        file = Path.Combine(folder, "settings.dat");
        // The saved data is written as XML before the game starts, so the settings load it on
        // startup.
        if (saved != null)
            using (var stream = File.Create(file))
                new XmlSerializer(typeof(GameData)).Serialize(stream, saved);
        // The console is redirected before Program.Start so that startup lines, such as the menu
        // music, are captured.
        Console.SetOut(output = new StringWriter());
        Program.Start();
    }

    public static string Printed()
    {
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Returns the component from the first object that has one; First throws when no object has
    /// it.
    /// </summary>
    public static T Find<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    public static Transform At(string path)
    {
        var root = path.Split('/')[0];
        var o = Engine.Objects.First(o => o.transform.parent == null && o.name == root).transform;
        // The first segment must name a top-level object, and the rest is searched below it. For
        // example, "GameOver/Panel/Score/Score" finds the root GameOver and then Panel/Score/Score
        // beneath it.
        return root == path ? o : o.Find(path.Substring(root.Length + 1));
    }

    public static string Text(string path) => At(path).GetComponent<Text>().text;

    public static void Until(Func<bool> done, float seconds = 60f)
    {
        // The condition is checked before each 1/60-second step, so one that is already true costs
        // no time. The seconds count game time, and the test fails once they pass the limit.
        for (float t = 0f; !done(); t += 1f / 60f)
        {
            Assert.True(t < seconds, "timed out");
            Program.Wait(1f / 60f);
        }
    }

    // Plays to the point where the pivot turns with a circle on it.
    public static PivotRotation Round(GameData saved = null)
    {
        Start(saved);
        Program.Click("OnPlay");
        Until(() => Scene == "GameScene");
        var pivot = Find<PivotRotation>();
        Until(() => pivot.play);
        return pivot;
    }

    /// <summary>
    /// An angle from 0 to 360 divided by 90 picks one of the ring's sectors; 135 degrees gives
    /// index 1.
    /// </summary>
    public static Color Under(PivotRotation pivot) => Scenes.ring[(int)(pivot.transform.eulerAngles.z / 90f)];

    /// <summary>
    /// The circle in play is the last CircleColor whose parent is named CircleRotate; circles in
    /// Next are skipped.
    /// </summary>
    public static CircleColor Current => Engine.Objects.Select(o => o.GetComponent<CircleColor>())
        .Last(c => c != null && c.transform.parent.gameObject.name == "CircleRotate");

    // Taps once the pivot stands well inside the ring part of the circle's colour, or of another one.
    public static void TapOver(PivotRotation pivot, bool own)
    {
        // Waiting for 10 to 80 degrees inside a sector keeps the tap away from the sector borders.
        Until(() => (Under(pivot) == Current.GetColor()) == own && pivot.transform.eulerAngles.z % 90f is > 10f and < 80f);
        Program.Tap();
    }

    public static void Hit(PivotRotation pivot)
    {
        TapOver(pivot, true);
        // Waits until the pivot turns again after the hit.
        Until(() => pivot.play);
    }

    public static void ToGameOver(GameData saved = null)
    {
        // Plays one hit, then leaves the round to run until game over.
        Hit(Round(saved));
        Until(() => Scene == "GameOver");
    }
}
