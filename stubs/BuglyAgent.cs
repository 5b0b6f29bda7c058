// Stand-in for BuglyAgent, the Bugly crash reporting SDK: nothing is sent anywhere; uncaught
// exceptions are printed.
using System;
using UnityEngine;

public static class BuglyAgent
{
    static bool hooked;

    public static bool DebugMode { get; private set; }

    static BuglyAgent()
    {
        Engine.OnReset += () => DebugMode = false;
    }

    public static void ConfigDebugMode(bool enable)
    {
        DebugMode = enable;
        Debug.Log("[Bugly] debug mode " + (enable ? "on" : "off"));
    }

    /// <summary>Prints every exception nothing caught (hooked once per process).</summary>
    public static void EnableExceptionHandler()
    {
        if (hooked) return;
        hooked = true;
        AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
        {
            if (args.ExceptionObject is Exception e) Debug.LogException(e);
            else Console.Error.WriteLine("[Bugly] uncaught: " + args.ExceptionObject);
        };
        Debug.Log("[Bugly] exception handler on");
    }
}
