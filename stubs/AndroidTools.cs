// Stand-in for the Android device bridge: the splash screen and the vibration print one line each.
using System;

public class AndroidTools
{
    public void ShowSplash(string file)
    {
        Console.WriteLine("splash shown: " + file);
    }

    public void HideSplash()
    {
        Console.WriteLine("splash hidden");
    }

    public void Shake(long milliseconds)
    {
        Console.WriteLine("vibrate: " + milliseconds + " ms");
    }
}
