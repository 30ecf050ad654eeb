/*
 * Runs startup as a coroutine once this menu has opened. It loads the hangar world and waits for
 * WorldManager, builds the environment map, then loads the profile's last aircraft and waits for
 * its callback. It then shows the aircraft with its engine on and the lock hidden, swaps to the
 * main menu with the achievement award opened, and unloads the Bootup scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using eV;

public class MenuAppLoading : MenuBaseGame
{
    bool mAircraftReady = false;
    TextMeshProUGUI mLoadingMessage;

    public override void OpenComplete()
    {
        base.OpenComplete();
        var msgObj = GameObject.Find("LoadingMessage");
        if (msgObj != null) {
            mLoadingMessage = msgObj.GetComponent<TextMeshProUGUI>();
        }
        StartCoroutine(BootupProcess());
    }

    void OnLoadComplete(bool success)
    {
        // Any completion ends the wait in BootupProcess, whatever success says.
        mAircraftReady = true;
    }

    IEnumerator BootupProcess()
    {
        Message("Loading hangar...");
        game.LoadHangarWorldAsync();
        while (!WorldManager.Instance.LoadDone) {
            yield return null;
        }
        eV.Environment.BuildEnvironmentMapHelper();
        yield return null;


        Message("Loading last aircraft...");
        mAircraftReady = false;
        game.LoadHangarAircraftAsync(game.Profile.mLastAircraft, OnLoadComplete);
        while (!mAircraftReady) {
            yield return null;
        }

        Message("Showing aircraft...");
        game.ShowHangarAircraftLoaded();
        game.HangarAircraft.EngineOn(true, false);
        game.ShowHangarLocked(false);
        yield return null;
        Message("Showing menu...");

        // menu swap
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuMain");
        MenuManager.Instance.Open("MenuAchievementAward");

        // kill self scene
        var s = SceneManager.GetSceneByName("Bootup");
        SceneManager.UnloadSceneAsync(s);
    }

    /// <summary>
    /// Progress text always goes to the log, and also to the LoadingMessage text when that object
    /// was found.
    /// </summary>
    void Message(string s)
    {
        Debug.Log("  APPLOADING: " + s + "\n");
        if (mLoadingMessage != null) {
            mLoadingMessage.text = s;
        }
    }

}
