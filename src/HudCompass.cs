using eV.UI;
using TMPro;
using UnityEngine;

public class HudCompass : MonoBehaviour
{
    public TextMeshProUGUI mText;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void SetDirection()
    {
    }
}
