/*
 * Runs the start scene without a player through Host: it builds the scene when Host loads "Start",
 * steps two frames, answers the version modal if one appeared, presses the play button and runs
 * until another scene is active. Then it prints the stored version, the title, the save's coins,
 * units and level, the analytics events and the scene. It returns 1 when Host caught any
 * exception, else 0.
 */
using System;
using System.IO;
using System.Linq;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part for the first scene. Builds the start scene, runs frames, presses
/// the version modal's OK and Play as a player does, and prints what the game did.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The save folder is the first argument, else .game-save under the user's profile folder.
        string saveFolder = args.Length > 0
            ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-save");
        Host.Echo = false;
        Host.Reset(saveFolder);
        Host.SceneBuilder = name =>
        {
            if (name == "Start")
            {
                Scenes.Start();
            }
        };
        Host.Load("Start");
        Host.Step(2);

        ModalController modal = UnityEngine.Object.FindObjectOfType<ModalController>();
        if (modal != null)
        {
            Console.WriteLine("Version modal: " + modal.GetComponentInChildren<Text>().text);
            // The modal's last Button found among its children is pressed.
            Host.Press(modal.GetComponentsInChildren<Button>().Last());
        }
        Console.WriteLine("Stored VERSION_GAME: " + PlayerPrefs.GetString(Update.VersionController.VERSION_GAME));
        Console.WriteLine("Title: " + GameObject.Find("Title").GetComponent<Text>().text);

        Host.Press("ButtonGame");
        Host.RunUntil(() => SceneManager.GetActiveScene().name != "Start");

        var save = GameData.Instance.playerAchievement;
        Console.WriteLine("Coins: " + save.GetCoinStr());
        Console.WriteLine("Open units: " + string.Join(", ", save.openUnits.Select(u => u.idUnit + " (level " + u.level + ")")));
        Console.WriteLine("Level: " + save.GetGroupLevel());
        Console.WriteLine("Analytics events: " + string.Join("; ", AppMetrica.Events));
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        Host.Quit();
        foreach (Exception e in Host.Exceptions)
        {
            Console.Error.WriteLine(e);
        }
        return Host.Exceptions.Count == 0 ? 0 : 1;
    }
}
