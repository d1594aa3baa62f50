using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs in its own temp working folder (also its HOME), with the engine and the game's statics reset.
public abstract class GameTest : IDisposable
{
    private readonly string m_oldFolder = Environment.CurrentDirectory;
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(Folder);
        Environment.CurrentDirectory = Folder;
        Environment.SetEnvironmentVariable("HOME", Folder);
        Host.Reset();
        MessageLog.ClearMessages();
        SaveLoadXml.CurrentLoadingVersion = SaveData.Version;
        GameUIEx.DrawListToolTip = null;
        Game.NewGame();
    }

    // The main menu, as the program starts.
    protected void StartMainMenu()
    {
        Scenes.Start();
    }

    // The "Game" scene after a new game: the World mode.
    protected void StartGame()
    {
        Scenes.Start();
        Application.LoadLevel("Game");
        Host.Frame();
        Host.Frame();
    }

    protected static DrawnControl Control(string kind, string text)
    {
        return Host.Drawn.Find(c => c.Kind == kind && c.Text == text);
    }

    protected static void ClickOn(string kind, string text)
    {
        Rect r = Control(kind, text).Rect;
        Host.Click(r.x + r.width / 2, r.y + r.height / 2);
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = m_oldFolder;
        Directory.Delete(Folder, true);
    }
}
