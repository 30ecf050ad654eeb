/*
 * Saves the "_Colormap" texture from this object's Terrain material template as a PNG at mPath.
 * EncodeToPNG needs the texture to be readable.
 */
using System.IO;
using UnityEngine;

public class SaveColormap : MonoBehaviour
{
	public string mPath = "Assets/Game/Scenes/Worlds/Test.png";

	private void Awake()
	{
	}

	public void Save()
	{
		Terrain component = base.gameObject.GetComponent<Terrain>();
		Material materialTemplate = component.materialTemplate;
		Texture2D tex = materialTemplate.GetTexture("_Colormap") as Texture2D;
		byte[] bytes = tex.EncodeToPNG();
		File.WriteAllBytes(mPath, bytes);
	}
}
