/*
 * Base for game menus: it finds the scene's GameLogic in Awake and offers helpers for the top bar
 * back button, the preview orbit camera and UI navigation events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class MenuBaseGame : MenuBase 
{
    protected GameLogic game;

    public override void Awake()
    {
        base.Awake();
        game = FindObjectOfType<GameLogic>();
    }

    public override void Update()
    {
        base.Update();
    }

    public void EnableTopBarBack(bool flag)
    {
        var bar = GetComponentInChildren<MenuTopBar>();
        if (bar != null) {
            bar.EnableBack(flag);
        }
    }

    /// <summary>
    /// Uses the aircraft's CamValues when present (half the view radius as zoom offset, plus zoom
    /// limits and orbit centre), otherwise an offset of 0. Update is called once so the change
    /// applies at once. game.HangarAircraft must exist.
    /// </summary>
    public void UpdateOrbitCamRadius()
    {
        CamPreviewOrbit co = FindObjectOfType<CamPreviewOrbit>();
        if (co == null) {
            return;
        }
        var cv = game.HangarAircraft.GetComponent<CamValues>();
        if (cv != null) {
            co.SetOffsetZoom(cv.mHangarViewRadius / 2);
            co.OverrideZoomExtents(cv.mMinZoom, cv.mMaxZoom);
            co.SetTarget(cv.mOrbitCentroid);
        } else {
            co.SetOffsetZoom(0.0f);
        }
        co.Update();
    }

    protected void EnableNavigationEvents(bool flag)
    {
        var es = FindObjectOfType<EventSystem>();
        if (es != null) {
            es.sendNavigationEvents = flag;
        }
    }

}
