/*
 * Builds a drop shadow for a text mesh: at start a pooled copy of this object is stripped to its
 * text and renderer, tinted, scaled and offset as a child, and each frame it copies the text and
 * follows the position.
 */
using UnityEngine;

public class TextShadow: MonoBehaviour
{
	TextMesh shadow;
	public Color color = Color.black;
	public Vector3 scale = new Vector3(0f, 0f, 0f);
	public Vector3 offset = new Vector3(0.02f, -0.02f, 0f);

	private void Start()
	{
		GameObject go = ObjectPool.Instance.Take(this.gameObject);
		foreach (Transform t in go.transform)
		{
			// Children and extra components are removed so the copy keeps only its transform, text
			// and renderer.
			Destroy(t.gameObject);
		}

		Component[] comps = go.GetComponents<Component>();
		for (int i = 0; i < comps.Length; i++)
		{
			if (comps[i].GetType() != typeof(Transform) && comps[i].GetType() != typeof(MeshRenderer) && comps[i].GetType() != typeof(TextMesh))
			{
				Destroy(comps[i]);
			}
		}
		
		go.transform.parent = this.transform;
		SetTextColor stc = go.AddComponent<SetTextColor>();
		stc.color = color;
		
		go.name = "Shadow";
		this.shadow = go.GetComponent<TextMesh>();
		// scale is added to 1, so the zero default keeps the original size.
		go.transform.localScale = new Vector3(1f, 1f, 1f) + this.scale;
		go.transform.position += this.offset;
	}

	private void Update()
	{
		if (base.GetComponent<TextMesh>().text != this.shadow.text)
		{
			this.shadow.text = base.GetComponent<TextMesh>().text;
		}
		if (!Mathf.Approximately(this.shadow.transform.position.x + this.offset.x, base.transform.position.x) || !Mathf.Approximately(this.shadow.transform.position.y + this.offset.y, base.transform.position.y) || !Mathf.Approximately(this.shadow.transform.position.z + this.offset.z, base.transform.position.z))
		{
			this.shadow.transform.position = base.transform.position + this.offset;
		}
	}
}
