/*
 * Handles the rate-us prompt's three buttons: each pops this menu off the MenuManager stack, then
 * reports the choice through MsgRateResponse.Send.
 */
using UnityEngine;
using GameSparks.Api.Responses;

public class MenuRateUs : MenuBase
{
    public void OnRateUs()
    {
        MenuManager.Instance.Pop();
        Application.OpenURL("market://details?id=" + "com.example.aircombatpilot");
        MsgRateResponse.Send(MsgRateResponse.RESPONSE.R_ACCEPTED);
    }

    public void OnLater()
    {
        MenuManager.Instance.Pop();
        MsgRateResponse.Send(MsgRateResponse.RESPONSE.R_LATER);
    }


    public void OnNoThanks()
    {
        MenuManager.Instance.Pop();
        MsgRateResponse.Send(MsgRateResponse.RESPONSE.R_DECLINED);
    }

}
