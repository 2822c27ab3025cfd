// The Splash, MainMenu and EndGame scenes.
using UnityEngine;

public static partial class Scenes
{
    static void MenuResources()
    {
    }

    static void Splash()
    {
    }

    static void MainMenu()
    {
    }

    static void EndGame()
    {
    }
}
