using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the example does (its scenes, touches and frames) on a fresh engine,
// fresh statics and empty prefs, and fails if a script threw.
public abstract class GameTest : IDisposable
{
    protected readonly List<string> printed = new List<string>();

    protected GameTest()
    {
        Host.Reset();
        ResetStatics();
        UnityEngine.Random.seed = 7;
        Host.print = printed.Add;
    }

    static Dictionary<FieldInfo, object> initial;

    // The game's and the stand-ins' statics as at the start: scalars as first seen, collections and
    // arrays emptied, delegates and engine objects dropped. Read-only scalars are left alone.
    static void ResetStatics()
    {
        bool first = initial == null;
        if (first) initial = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(Global).Assembly.GetTypes().Concat(typeof(Unibiller).Assembly.GetTypes()))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool scalar = field.FieldType.IsValueType || field.FieldType == typeof(string);
                if (field.IsLiteral || type.ContainsGenericParameters || (scalar && field.IsInitOnly)) continue;
                object value = field.GetValue(null);
                if (scalar && first) initial[field] = value;
                else if (scalar) field.SetValue(null, initial[field]);
                else if (field.IsInitOnly && (value is Array || value is Delegate)) continue;
                else if (value is Array) Array.Clear((Array)value);
                else if (value is Delegate || value is UnityEngine.Object) field.SetValue(null, null);
                else if (value != null && value.GetType().GetMethod("Clear", Type.EmptyTypes) != null) value.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(value, null);
            }
        }
    }

    public void Dispose()
    {
        Assert.Empty(Host.errors);
    }

    // Until the menu takes touches. The first rewarded video loads at about 4 s.
    protected static void StartGame(float seconds = 2f)
    {
        Commands.Start(null);
        Commands.Wait(seconds);
    }

    protected static void Tap(string name)
    {
        Assert.True(Commands.Tap(name), "no active " + name);
    }

    protected static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static T Find<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Find<TextMesh>(name).text;
    }

    protected static Vector2 ScreenPoint(string name)
    {
        Vector3 point = TouchManager.instance.GetInterfaceCamera().WorldToScreenPoint(GameObject.Find(name).transform.position);
        return new Vector2(point.x / Screen.width, point.y / Screen.height);
    }

    protected static void ToStages(string mode = "SelectNormal")
    {
        Tap("NextPain");
        Tap(mode);
        Tap("NextPain");
        Tap("NextPain");
    }

    // From a new menu to the saved level's game, with the tutorial seen.
    protected static void PlayLevel(int level = 0)
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.tutorial, 1);
        PlayerPrefs.SetInt(Global.PlayerPrefsName.level, level);
        StartGame();
        ToStages();
        Tap("Stage" + (level % 10 + 1));
        Commands.Wait(0.1f);
    }

    protected static IEnumerable<EnemyController> Enemies()
    {
        return WavesController.instance.enemyList.ToArray().Cast<GameObject>().Select(e => e.GetComponent<EnemyController>());
    }

    // Every living enemy dies as it comes, until the window opens; the dead are gathered in killed.
    protected static void KillUntil(Func<bool> done, float seconds = 120f, ICollection<EnemyController> killed = null)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            // An enemy is shot from the frame after it came, once it has started.
            List<EnemyController> shot = Enemies().Where(e => e.hp > 0 && e.gameObject.activeSelf).ToList();
            Host.Step(1f / 60f);
            foreach (EnemyController enemy in shot) enemy.SetDamage(100000);
            if (killed != null) shot.ForEach(killed.Add);
        }
        Assert.True(done());
    }
}
