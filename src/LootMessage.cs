/*
 * Shows a floating message for health, damage or gold. Each type has its own template text, colour
 * and icon. ConfigMessage picks the template for the type and puts the amount into its number.
 */
using UnityEngine;
using System.Text.RegularExpressions; //string replacement (for amount placeholder)

public class LootMessage : MonoBehaviour {
	public enum LootMessageType { Health, Damage, PlayerDamage, Gold };
	
	TextMesh text;
	
	public LootTextColorGameObject[] messages;
	
	LootMessageType type;
	int amount;

	public void ConfigMessage(LootMessageType type, int amount){
		this.gameObject.SetActive(true);
		// The TextMesh is fetched on every call, so the message works even if it is set up before
		// any other use.
		text = GetComponentInChildren<TextMesh>();
		
		// Every icon is hidden first, so that only the one for the matching type ends up shown.
		foreach(LootTextColorGameObject l in messages){
			l.icon.SetActive(false);
		}
		
		this.type = type;
		this.amount = amount;
		foreach(LootTextColorGameObject l in messages){
			// Only the first entry with a matching type is used; if none matches, the text keeps
			// whatever it held before.
			if (l.type == type)
			{
				l.icon.SetActive(true);
				text.text = l.text;
				text.renderer.material.SetColor ("_Color", l.color);

				break;
			}
		}
		//replace amount placehoder with the amount
		text.text = Regex.Replace(text.text, @"[0-9]+", amount.ToString());
	}
	
	[System.Serializable]
	public class LootTextColorGameObject
	{
		public string text;
		public Color color;
		public LootMessageType type;
		public GameObject icon;
	}
}
