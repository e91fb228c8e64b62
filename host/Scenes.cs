using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build list, made with the game's own components as the editor scenes join
/// them. Init holds the managers that keep themselves; the game scenes are one builder told the
/// planet (BuildWorld and BuildUi).
/// </summary>
static partial class Scenes
{
    public static readonly string[] BuildList = { "Init", "Ingame", "IngameMars", "IngameEuropa" };

    public static void Build(string scene)
    {
        switch (scene)
        {
            case "Init":
                BuildInit();
                break;
            case "Ingame":
                BuildGame(Planet.Type.Earth);
                break;
            case "IngameMars":
                BuildGame(Planet.Type.Mars);
                break;
            case "IngameEuropa":
                BuildGame(Planet.Type.Europa);
                break;
        }
    }

    static void BuildInit()
    {
        Kit.Make<Camera>("Main Camera").tag = "MainCamera";
        Kit.Make<Initializer>("Initializer");
        Kit.Make<TimeManager>("TimeManager");
        Kit.Make<SocialManager>("SocialManager");
        Kit.Make<IAPManager>("IAPManager");
    }

    static void BuildGame(Planet.Type planet)
    {
        var ctx = new SceneContext { Planet = planet };
        BuildWorld(ctx);
        BuildUi(ctx);
    }

    /// <summary>The prefab that SceneHandler loads from Resources: a full-screen image that fades.</summary>
    public static GameObject LoadingScreenPrefab()
    {
        return EngineHost.Asset(() =>
        {
            var root = Kit.Ui("LoadingScreen", null);
            var screen = root.AddComponent<LoadingScreen>();
            screen.m_fadeTime = 0.5f;
            screen.m_image = Kit.Image("Fade", root.transform);
            screen.m_image.color = Color.clear;
            return root;
        });
    }
}

/// <summary>What the world and UI builders of one game scene hand each other.</summary>
class SceneContext
{
    public Planet.Type Planet;
    public Camera MainCamera;
    public Rocket Rocket;
}
