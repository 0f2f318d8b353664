using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a fresh launch of the game: the statics as a new process has them.</summary>
public static class Launch
{
    public static StringWriter Log = new StringWriter();

    /// <summary>A new launch; keepPrefs keeps the previous launch's PlayerPrefs folder, as a restart would.</summary>
    public static void Fresh(bool keepPrefs = false)
    {
        foreach (Assembly assembly in new[] { typeof(Points).Assembly, typeof(Engine).Assembly, typeof(Program).Assembly })
            foreach (Type type in assembly.GetTypes())
                if (!type.IsGenericTypeDefinition && !type.IsDefined(typeof(CompilerGeneratedAttribute)))
                    Reset(type);
        if (!keepPrefs)
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(Log = new StringWriter());
    }

    static void Reset(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            if (!f.IsLiteral && !f.IsInitOnly)
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        if (type.TypeInitializer == null)
            return;
        var run = new DynamicMethod("Reset", null, Type.EmptyTypes, type.Module, true);
        ILGenerator il = run.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        run.Invoke(null, null);
    }

    /// <summary>A new launch through the example, past the loading screen; progress may be given first.</summary>
    public static void Start(bool keepPrefs = false, string progress = null)
    {
        Fresh(keepPrefs);
        if (progress != null)
            PlayerPrefs.SetString("StarRate", progress);
        Program.Start();
        Do("wait 0.2");
    }

    /// <summary>The progress string with the given characters at the start of the first two levels.</summary>
    public static string Progress(string level1, string level2 = "") => level1.PadRight(50, 'l') + level2.PadRight(50, 'l');

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static string[] Texts => UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.text).ToArray();

    /// <summary>The active buttons' names, each marked "(off)" when it is not interactable.</summary>
    public static string[] Buttons => UnityEngine.Object.FindObjectsOfType<Button>()
        .Select(b => b.gameObject.name + (b.interactable ? "" : " (off)")).ToArray();

    public static int Hints => PlayerPrefs.GetInt("Hint123123");
}
