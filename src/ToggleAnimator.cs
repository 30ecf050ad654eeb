/*
 * Keeps a Toggle's isOn and the Animator's "ON" bool in step, starting both off in Awake.
 * OnInitToggle sets the initial value and subscribes OnToggle to later changes, adding a new
 * listener on each call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToggleAnimator : MonoBehaviour 
{	
	// Private Component Cache
	private Animator mAnimator;
	private Toggle mToggle;

	void Awake()
	{
		mAnimator = GetComponent<Animator>();
		mToggle = GetComponent<Toggle>();

		mAnimator.SetBool("ON", false);
		mToggle.isOn = false;
	}
	
	public void OnEnable()
	{
	}

	public void OnInitToggle(bool val)
	{		
		mAnimator.SetBool("ON", val);
		mToggle.isOn = val;

		mToggle.onValueChanged.AddListener((bool value) => 
		{
			OnToggle(value);
		});
	}

	public void OnToggle(bool val)
	{
		mAnimator.SetBool("ON", val);
		mToggle.isOn = val;
	}
}
