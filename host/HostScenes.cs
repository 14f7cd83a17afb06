// The start: does Unity's part for the game's three scenes (scenes are not written as files:
// each is built here, every object a blank placeholder carrying the scene's script).
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Builds scenes 0, 1 and 2 in code; each builder runs when its scene loads, and every object is a
/// blank placeholder that carries the scene's script.
/// </summary>
public static class HostScenes
{
    /// <summary> Registers scene 0 (start), 1 (lOAD) and 2 (main) with the stand-in engine. </summary>
    public static void Register(bool playCore = false, bool permissionMgr = false)
    {
        // Scene 0 gets exactly one object, chosen by permissionMgr: the Android permission manager
        // or InitWebData, never both.
        Player.RegisterScene(0, "start", () =>
        {
            Placeholder.Create(permissionMgr ? "AndroidPermissionMgr" : "InitWebData", permissionMgr ? typeof(AndroidPermissionMgr) : typeof(InitWebData));
        });
        Player.RegisterScene(1, "lOAD", () =>
        {
            Placeholder.Create("AsyncLoadScene", typeof(AsyncLoadScene));
            Placeholder.Create("WEBTimeManager", typeof(WEBTimeManagerScript));
        });
        Player.RegisterScene(2, "main", () =>
        {
            Placeholder.Create("GameManager", typeof(GameManager));
            // the core sits under a parent that holds its effects (texiao) and the win toggles
            GameObject game = Placeholder.Create("Game");
            // The "Game" placeholder must have a "Core" child; if it doesn't, Find returns null
            // and reading gameObject throws.
            GameObject core = game.transform.Find("Core").gameObject;
            // Exactly one CoreBase subclass goes on the core, chosen by playCore.
            core.AddComponent(playCore ? typeof(PlayCore) : typeof(FindDifferentCoreCtr));
            // objects the code finds by name: the new player's guide, a step for each thing that moves it on (NextGuideOver's
            // callers: start a level, find a difference, WeChat login to withdraw), and the home screen's continuous-click red packet
            Placeholder.Create("Guide").transform.GetChild(2);
            Placeholder.Create("ContinuousClickHB", typeof(Button), typeof(ContinuousClickHB));
        });
        RegisterSignInCanvas();
    }

    /// <summary>
    /// The prefab the home screen's online-award entry instantiates (UI/SingInUI/SinginCanvas): the 7-day grid with
    /// its claim button, the close button, the online rewards with their progress bar; and the entry's "!".
    /// </summary>
    static void RegisterSignInCanvas()
    {
        // onelineAward must already be filled once HomeMainPlane is added, because the "!" script
        // goes straight onto it.
        Player.RegisterPrefab("UI/MainPlane", plane => plane.AddComponent<HomeMainPlane>().onelineAward.gameObject.AddComponent<SinginTanhaoShwo>());
        Player.RegisterPrefab("UI/SingInUI/SinginCanvas", canvas =>
        {
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            Transform bg = canvas.transform.Find("SinginBGImage");
            var grid = bg.Find("Grid").gameObject.AddComponent<CreatSingInScript>();
            // Both day cells are taken out of the canvas before the claim button is wired to the
            // grid.
            Cell(grid.SingIn);
            Cell(grid.SingInSeven);
            var but = bg.Find("GetSingINAwardBUT").gameObject.AddComponent<SingInbutScript>();
            // This detach must come before the reassignment below; afterwards the field points at
            // the grid, not at the blank.
            but.creatSingInScript.transform.parent.SetParent(null);   // not the blank it was filled with: the grid
            but.creatSingInScript = grid;
            canvas.transform.Find("Close").gameObject.AddComponent<CloseSInginPackaheScript>();
            Transform online = canvas.transform.Find("OnLineBGImage");
            online.gameObject.AddComponent<OnLinePackgeScript>();
            online.Find("List").gameObject.AddComponent<OnLineGetButScript>();
        });
    }

    // A day's cell is a prefab of its own (taken out of the canvas), its "signed" mark hidden.
    static void Cell(GameObject cell)
    {
        // Detaching the parent takes the cell's whole holder out of the canvas.
        cell.transform.parent.SetParent(null);
        cell.AddComponent<SIngIDSetScript>();
        cell.transform.Find("RedBackground/AccomplishSinginImage").gameObject.SetActive(false);
    }

    /// <summary> A fresh world with the scenes registered, started at scene 0. </summary>
    public static void Start(string dataPath, bool playCore = false, bool permissionMgr = false)
    {
        // Reset comes first so the scenes are registered into the fresh world; loading scene 0
        // last runs its builder.
        Player.Reset(dataPath);
        Register(playCore, permissionMgr);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
