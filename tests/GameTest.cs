using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, a fresh player-data folder, and the game's static state reset
/// (static fields back to their defaults, then the static constructors run again).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "race-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        WaitPastMidnight();
        Directory.CreateDirectory(dataDir);
        UnityHost.Reset();
        ResetStatics(typeof(InitAll).Assembly);
        UnityHost.SetFolders(dataDir);
    }

    public virtual void Dispose()
    {
        UnityHost.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    /// <summary>Starts the game again over the same saved data, as a second launch would.</summary>
    protected void Relaunch()
    {
        UnityHost.Reset();
        ResetStatics(typeof(InitAll).Assembly);
        UnityHost.SetFolders(dataDir);
    }

    static unsafe void ResetStatics(Assembly assembly)
    {
        foreach (var type in assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsLiteral || field.IsInitOnly) continue;
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            // Reflection does not run an initialized type's static constructor again; a direct call does.
            if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
    }

    /// <summary>
    /// The game reads the local date (daily rolls, sign-in day, mail age, month card, task day), so a test must not
    /// begin on one day and end on the next: in the last seconds of a day it waits for the new day first.
    /// </summary>
    static void WaitPastMidnight()
    {
        DateTime today = DateTime.Now.Date;
        if (TimeZoneInfo.ConvertTime(DateTimeOffset.UtcNow.AddSeconds(10), TimeZoneInfo.Local).Date == today) return;
        while (DateTime.Now.Date == today) Thread.Sleep(50);
    }

    /// <summary>The boot scene's object: InitAll (its Awake loads every manager), DateChange, then the given loaders.</summary>
    internal static GameObject Boot(params Type[] loaders)
    {
        var boot = new GameObject("InitAll");
        boot.AddComponent<InitAll>();
        boot.AddComponent<DateChange>();
        foreach (Type loader in loaders) boot.AddComponent(loader);
        return boot;
    }

    /// <summary>Takes a built object out of the scene as a prefab that Resources.Load finds at path, active so that its copies wake.</summary>
    protected static GameObject Prefab(string path, GameObject template)
    {
        UnityHost.RegisterResource(path, template);
        template.SetActive(true);
        return template;
    }

    static readonly Type[] Widgets = { typeof(UIWidget), typeof(UIButton), typeof(UIProgressBar), typeof(UIToggle), typeof(UITweener), typeof(SpringPanel) };

    /// <summary>
    /// The component on an inactive object (so its Awake waits for the fields), with a child object for
    /// each widget or GameObject the inspector sets.
    /// </summary>
    protected static T Make<T>(string name) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool isObject = field.FieldType == typeof(GameObject);
            if (!isObject && !Widgets.Any(w => w.IsAssignableFrom(field.FieldType))) continue;
            var child = new GameObject(field.Name);
            child.transform.parent = go.transform;
            field.SetValue(component, isObject ? (object)child : child.AddComponent(field.FieldType));
        }
        return component;
    }

    protected static T Active<T>(T component) where T : MonoBehaviour
    {
        component.gameObject.SetActive(true);
        return component;
    }

    /// <summary>Runs frames until the condition holds, at most ~10 s of real time for requests on the loopback.</summary>
    protected static void RunUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
        {
            Frames(1);
            Thread.Sleep(5);
        }
        Assert.True(done(), "the game did not finish its requests in time");
    }

    /// <summary>Runs frames of the stand-in engine.</summary>
    protected static void Frames(int count = 1, float deltaTime = 1f / 30) => UnityHost.RunFrames(count, deltaTime);

    /// <summary>Clicks a button as NGUI would.</summary>
    protected static void Click(GameObject button) => UIEventListener.Get(button).onClick(button);
}
