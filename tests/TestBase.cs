/*
 * Base for xUnit tests: the constructor resets Host and silences Debug before each test, and
 * parallel runs are off because Host is reached through static calls.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts from an empty stand-in world; Make builds one object the way a scene would.</summary>
public abstract class TestBase
{
    protected TestBase()
    {
        Host.Reset();
        Debug.quiet = true;
    }

    /// <summary>
    /// The check uses the type's own == operator, so any tolerance comes from that operator; F3
    /// prints three decimals.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, $"expected {expected:F3}, got {actual:F3}");
    protected static void Near(Quaternion expected, Quaternion actual) => Assert.True(expected == actual, $"expected {expected}, got {actual}");

    protected static T Make<T>(string name = null, params (string field, object value)[] fields) where T : Component
    {
        T c = null;
        // Make returns whatever the callback assigned, so c stays null unless Build runs the
        // callback before it returns.
        Host.Build(() =>
        {
            c = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            // Fields are set after AddComponent, in the order given.
            foreach (var f in fields) Host.Set(c, f.field, f.value);
        });
        return c;
    }
}
