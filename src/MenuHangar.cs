/*
 * Hangar screen where back returns to the mission list and fly moves on to mission loading, each
 * handler popping this menu before pushing the next one by name.
 */
using eV;
using UnityEngine;
using UnityEngine.UI;

public class MenuHangar : MenuBaseGame
{
	
	///////////////////////////////////////////////////////
	// STANDARD CALLBACKS
	///////////////////////////////////////////////////////
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	///////////////////////////////////////////////////////
	// BUTTON CALLBACKS
	///////////////////////////////////////////////////////
	
	public void OnBack()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMissions");
	}
	
	public void OnFly()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuLoadMission");
		
	}
	
	
}
