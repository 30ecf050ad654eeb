using UnityEngine;

/// <summary>
/// Start and Update are empty. The component only stores mTextures and mNum.
/// </summary>
public class CloudGeneratorCheapo : MonoBehaviour
{
	public Texture2D[] mTextures;
	public int mNum;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
