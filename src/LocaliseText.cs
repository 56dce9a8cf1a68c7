using UnityEngine;

public class LocaliseText: MonoBehaviour
{
	TextMesh label = null;
	string locaString;
	
	/// <summary>
	/// The label's initial text is used as the lookup key.
	/// </summary>
	public void Start()
	{
		this.label = base.GetComponent<TextMesh>();
		if (this.label != null)
		{
			string str = MonoSingleton<LocalisationManager>.Instance.LocalisedText(this.label.text);
			if (str != string.Empty)
			{
				locaString = str;
				label.text = locaString;
			}
		}
	}
	
	private void Update()
	{
		// Resets the label every frame anything else changes it, keeping the localised text; a
		// label without a localisation is left alone.
		if (this.label != null && locaString != null && this.label.text != locaString)
		{
			this.label.text = locaString;
		}
	}
}
