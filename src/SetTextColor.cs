/*
 * Tints the attached text mesh's material once at start with the chosen color.
 */
using UnityEngine;

public class SetTextColor : MonoBehaviour {
	
	public Color color;
	
	void Start()
	{
		TextMesh text = GetComponent<TextMesh>();
		if (text != null)
		{
			text.renderer.material.SetColor("_Color", color);
		}
	}
	
}
