using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a fresh launch of the game: the statics as a new process has them.</summary>
public static class Launch
{
    public static StringWriter Log = new StringWriter();

    /// <summary>A new launch; keepPrefs keeps the previous launch's PlayerPrefs folder, as a restart would.</summary>
    public static void Fresh(bool keepPrefs = false)
    {
        foreach (Assembly assembly in new[] { typeof(Points).Assembly, typeof(Engine).Assembly })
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

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }
}
