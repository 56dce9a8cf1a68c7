using UnityEngine;

public class Gold : MonoBehaviour {
	public Color textColor = Color.yellow;

	// Use this for initialization
	void Start () {
		transform.GetComponent<TextMesh>().renderer.material.SetColor ("_Color", textColor);
	}
	
	// Update is called once per frame
	void Update () {
		// Re-read every frame, so the text follows any change to LevelGold.
		this.GetComponent<TextMesh>().text = MonoSingleton<PersistentDataManager>.Instance.LevelGold.ToString();
	}
}
