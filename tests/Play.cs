using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh run of the start program: every static of the game, the stand-ins and the start
/// program goes back to its first value, then the menu opens. Commands go in as the player types them.
/// </summary>
public abstract class Play : IDisposable
{
    static List<KeyValuePair<FieldInfo, object>> initial;
    StringWriter output = new StringWriter();

    static object Copy(object value)
    {
        if (value is Array) return ((Array)value).Clone();
        return value is IEnumerable && !(value is string) ? Activator.CreateInstance(value.GetType(), value) : value;
    }

    protected Play()
    {
        if (initial == null)
        {
            var types = new[] { typeof(main), typeof(Engine), typeof(Player) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.IsGenericTypeDefinition).ToList();
            types.AddRange(types.Select(t => t.BaseType).Where(t => t != null && t.IsGenericType).ToList());
            initial = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();
        }
        foreach (KeyValuePair<FieldInfo, object> field in initial) field.Key.SetValue(null, Copy(field.Value));
        Console.SetOut(output);
        Player.Start();
        Engine.Run(0);
    }

    /// <summary>No script may throw in a test.</summary>
    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.DoesNotContain("Exception", output.ToString());
    }

    /// <summary>All that the run has printed.</summary>
    protected string Printed { get { return output.ToString(); } }

    /// <summary>Runs the commands, a frame after each, and returns what they printed.</summary>
    protected string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Player.Execute(command);
            Engine.Run(0);
        }
        return output.ToString().Substring(from);
    }

    /// <summary>Opens the gameplay scene as the menu's level tap does, then runs the commands.</summary>
    protected string Level(int level, int truck, params string[] commands)
    {
        main.selectedLevel = level;
        main.selectedCar = truck;
        Application.LoadLevel("gameplay");
        return Do(new[] { "wait 0" }.Concat(commands).ToArray());
    }

    /// <summary>Reopens the menu, as a new launch reads the saved data.</summary>
    protected string Relaunch(params string[] commands)
    {
        Application.LoadLevel("menu");
        return Do(new[] { "wait 0" }.Concat(commands).ToArray());
    }

    protected static T Get<T>(string name) { return Engine.Objects.First(o => o.name == name).GetComponent<T>(); }
    protected static Transform At(string name) { return Get<Transform>(name); }
}
