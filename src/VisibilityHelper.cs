/*
 * Static helpers that measure objects against the main orthographic camera's view and renderer
 * bounds: screen-edge checks, spawn positions just off the right edge, edge positions, sizes, and
 * a camera-centred text mesh. The half-width of the view is aspect times orthographicSize, used as
 * an offset from the camera's x.
 */
using UnityEngine;
using System;

public class VisibilityHelper: UnityEngine.Object
{
	public static bool IsNotVisibleAnymore(Renderer r)
	{
		// True once the right side of the bounds is left of the view's left edge; e.g. camera x 0,
		// aspect 1.5, size 4 gives an edge at -6.
		if (r.bounds.max.x < Camera.main.transform.position.x - Camera.main.aspect*Camera.main.orthographicSize)
		{
			return true;
		}
		return false;
	}

	public static bool IsNotVisibleYet(Renderer r)
	{
		if (r.bounds.min.x > Camera.main.transform.position.x + Camera.main.aspect*Camera.main.orthographicSize)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the root x that puts the leftmost renderer bound exactly on the right view edge: the
	/// edge plus the root's offset from that bound; e.g. edge 6, root x 2, leftmost bound 1 gives
	/// 7.
	/// </summary>
	public static float StillInvisiblePos(GameObject g)
	{
		Renderer[] renderers = g.GetComponentsInChildren<Renderer>();
		float minX = float.MaxValue;
		foreach (Renderer r in renderers)
		{
			if (r.bounds.min.x<minX)
			{
				minX = r.bounds.min.x;
			}
		}
		float boarderDistance = Camera.main.transform.position.x + Camera.main.aspect*Camera.main.orthographicSize;
		return boarderDistance + g.transform.position.x - minX;
	}
	
	public static Vector3 PosAtUpperColliderEdge(GameObject g)
	{
		Vector3 result = g.transform.position;
		// Uses the first collider found under the root, not only on g; without one g's position is
		// returned unchanged.
		Collider col = g.transform.root.GetComponentInChildren<Collider>();
		if (col!=null)
		{
			result.y = col.bounds.max.y;
		}
		return result;
	}
	
	public static Vector3 PosAtUpperEdge(GameObject g)
	{
		Vector3 result = g.transform.position;
		result.y = g.renderer.bounds.max.y;
		return result;
	}
	
	public static void MakeVisible(GameObject g)
	{
		g.SetActive(true);
		if (g.renderer)
		{
			g.renderer.enabled = true;
		}
		foreach (Renderer r in g.GetComponentsInChildren<Renderer>())
		{
			r.enabled = true;
		}
	}
	
	public static float GetXSize(GameObject g)
	{
		float result = 0f;
		Renderer[] renderers = g.GetComponentsInChildren<Renderer>();
		
		// also get my own renderer
		if (g.renderer)
		{
			Array.Resize(ref renderers, renderers.Length+1);
			renderers[renderers.Length-1] = g.renderer;
		}
		
		// With no renderers the width stays 0.
		if (renderers.Length>0)
		{
			float minX = float.MaxValue;
			float maxX = float.MinValue;
			
			foreach (Renderer r in renderers)
			{
				// Particle renderers are skipped so emitted effects do not widen the measured
				// width.
				if (r.GetType()==typeof(ParticleSystemRenderer))
				{
					continue;
				}
				if (r.bounds.max.x>maxX)
				{
					maxX = r.bounds.max.x;
				}
				if (r.bounds.min.x<minX)
				{
					minX = r.bounds.min.x;
				}
			}
			result = maxX-minX;
		}
		
		return result;
	}
	
	public static float GetYSize(GameObject g)
	{
		float result = 666f;
		Renderer[] renderers = g.GetComponentsInChildren<Renderer>();
		
		// also get my own renderer
		if (g.renderer)
		{
			Array.Resize(ref renderers, renderers.Length+1);
			renderers[renderers.Length-1] = g.renderer;
		}
		
		// Unlike the width, particle renderers count here.
		if (renderers.Length>0)
		{
			float minY = float.MaxValue;
			float maxY = float.MinValue;
			
			foreach (Renderer r in renderers)
			{
				if (r.bounds.max.y>maxY)
				{
					maxY = r.bounds.max.y;
				}
				if (r.bounds.min.y<minY)
				{
					minY = r.bounds.min.y;
				}
			}
			result = maxY-minY;
		}
		
		return result;
	}
	
	public static float GetRootXSize(GameObject g)
	{
		float result = 0f;
		// Measures only g's own renderer, 0 without one.
		Renderer r = g.GetComponent<Renderer>();
		if (r)
		{
			result = r.bounds.size.x;
		}
		
		return result;
	}
	
	public static float GetRootYSize(GameObject g)
	{
		float result = 0f;
		Renderer r = g.GetComponent<Renderer>();
		if (r)
		{
			result = r.bounds.size.y;
		}
		
		return result;
	}
	
	public static GameObject CreateEmptyTextMesh()
	{
		// Loads the font from a GUISkin resource; the text sits at the camera's x and y at z -2
		// and gets SelfDestruct.
		GUISkin skin = Resources.Load("AngrySkin") as GUISkin;
		
		GameObject glo = new GameObject("InfoText");
		MeshRenderer mr = glo.AddComponent<MeshRenderer>();
		mr.material = skin.font.material;
		TextMesh tm = glo.AddComponent<TextMesh>();
		tm.characterSize = 0.05f;
		tm.font = skin.font;
		tm.fontSize = 50;
		
		SelfDestruct selfDestruct = glo.AddComponent<SelfDestruct>();
		
		Vector3 pos = Camera.main.transform.position;
		pos.z = -2f;
		glo.transform.position = pos;
		
		return glo;
	}
}
