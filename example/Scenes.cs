using System;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity's scene files: the manager prefabs that GameLoader creates and the
/// objects of the start scene, with the names and child order the scripts look up.
/// </summary>
public static class Scenes
{
    public static GameObject Add(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    public static GameObject AddPrefab(string name, Transform parent, params Type[] components)
    {
        GameObject go = Host.Prefab(name, parent);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>A GameLoader given every manager prefab, as the first scene's loader is.</summary>
    public static GameLoader Loader()
    {
        var loader = Add("GameLoader", null, typeof(GameLoader)).GetComponent<GameLoader>();
        Host.Set(loader, "_gameManager", AddPrefab("GameData", null, typeof(GameData)));
        Host.Set(loader, "_musicManager", AddPrefab("GameMusic", null, typeof(GameMusic)));
        Host.Set(loader, "_soundManager", AddPrefab("GameSound", null, typeof(GameSound)));
        Host.Set(loader, "_ads", AddPrefab("GameAds", null, typeof(GameAds)));
        Host.Set(loader, "_labels", AddPrefab("GameLabel", null, typeof(GameLabel)));
        Host.Set(loader, "_inApp", AddPrefab("GameInApp", null, typeof(GameInApp)));
        Host.Set(loader, "_atchievement", AddPrefab("GameAchievement", null, typeof(GameAchievement)));
        return loader;
    }

    /// <summary>
    /// The dialog service with its ModalController prefab: the close Button first, the icon as the
    /// third Image, the title Text, the ModalBody, and the action buttons under child 0 / child 2.
    /// </summary>
    public static ModalDialogService ModalDialogService(Transform parent)
    {
        GameObject modal = AddPrefab("Modal", null, typeof(Image));
        GameObject panel = AddPrefab("Panel", modal.transform, typeof(Image));
        AddPrefab("Close", panel.transform, typeof(Button));
        GameObject header = AddPrefab("Header", panel.transform);
        AddPrefab("Icon", header.transform, typeof(Image));
        AddPrefab("Title", header.transform, typeof(Text));
        AddPrefab("Buttons", panel.transform);
        AddPrefab("Body", panel.transform, typeof(ModalBody));
        GameObject button = AddPrefab("ButtonAction", null, typeof(Button), typeof(Image));
        AddPrefab("Text", button.transform, typeof(Text));
        AddPrefab("Icon", button.transform, typeof(Image));
        Host.Set(modal.AddComponent<ModalController>(), "_prefabButtonAction", button);

        var service = Add("ModalDialogService", parent, typeof(ModalDialogService)).GetComponent<ModalDialogService>();
        Host.Set(service, "_prefabModalDialog", modal);
        return service;
    }

    public static GameObject Body()
    {
        return AddPrefab("BodyText", null, typeof(Text));
    }

    /// <summary>The start scene: a loader, the title, the play button, the loading bar and the bots.</summary>
    public static void Start()
    {
        Loader();
        GameObject canvas = Add("Canvas", null);
        ModalDialogService(canvas.transform);
        GameObject start = Add("StartScene", canvas.transform, typeof(TmpScence));
        Host.Set(start.GetComponent<TmpScence>(), "_prefabBodyModal", Body());
        Add("Title", start.transform, typeof(Text));
        Add("Text", Add("ButtonGame", start.transform, typeof(Button)).transform, typeof(Text));
        Add("Text", Add("Progress", start.transform, typeof(Scrollbar)).transform, typeof(Text));
        var bots = Add("Bots", null, typeof(AnimationBots)).GetComponent<AnimationBots>();
        Host.Set(bots, "box", Add("Box", bots.transform, typeof(AIBot)).GetComponent<AIBot>());
        Host.Set(bots, "kick", Add("Kick", bots.transform, typeof(AIBot)).GetComponent<AIBot>());
        Host.Set(bots.GetComponentsInChildren<AIBot>()[0], "isTypeBoxing", true);
    }
}
