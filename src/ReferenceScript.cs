/*
 * Holds a set of sprites and returns the first one with a given name, or null.
 */
using UnityEngine;

public class ReferenceScript : MonoBehaviour
{
	public Sprite[] sprites;

	public Sprite GetSprite(string spriteName)
	{
		foreach (Sprite sprite in sprites)
		{
			if (sprite.name == spriteName)
				return sprite;
		}
		return null;
	}
}
