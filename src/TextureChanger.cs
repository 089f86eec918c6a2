/*
 * Replaces the renderer's main texture with one from its list, chosen by index.
 */
using UnityEngine;

public class TextureChanger : MonoBehaviour
{
	public Texture[] textures;

	public void changeTexture(int index)
	{
		GetComponent<Renderer>().material.mainTexture = textures[index];
	}
}
