// Stand-in for the AppLovin SDK: no ad network here; prints the call it is given.
using System;

public static class AppLovin
{
    public static void InitializeSdk()
    {
        Console.WriteLine("[AppLovin] InitializeSdk");
    }
}
