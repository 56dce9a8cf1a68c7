using UnityEngine;

public class Tutorial : MonoBehaviour {
	public string godBarInfo = "LOC_GOD_BAR_INFO";
	
	/// <summary>
	/// Shown once: pauses the game with the localised god bar hint.
	/// </summary>
	public void ShowGodBarInfo(){
		MonoSingleton<PersistentDataManager>.Instance.GodBarInfoShown = true;
		MonoSingleton<GuiManager>.Instance.PauseInfo(MonoSingleton<LocalisationManager>.Instance.LocalisedText(godBarInfo));
	}
}
