using System;
using System.IO;
using System.Reflection;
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

    /// <summary>Runs frames of the stand-in engine.</summary>
    protected static void Frames(int count = 1, float deltaTime = 1f / 30) => UnityHost.RunFrames(count, deltaTime);

    /// <summary>Clicks a button as NGUI would.</summary>
    protected static void Click(GameObject button) => UIEventListener.Get(button).onClick(button);
}
