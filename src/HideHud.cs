using UnityEngine;



/// <summary>
/// Turns off the object tagged Hud. The first object found with that tag must exist, or the call
/// throws.
/// </summary>
public class HideHud : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}

	private void hidehud(){
		GameObject.FindWithTag("Hud").SetActive(false);

	}

	
}
