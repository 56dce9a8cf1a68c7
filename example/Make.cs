// Not game code: the host's helpers for building scene objects and prefabs with placeholder art
// (a blank renderer whose size is the object's scale).
using UnityEngine;

public static class Make
{
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Sprite(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject go = Obj(name, parent, x, y);
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A prefab: an object under the inactive holder that is kept across scenes.</summary>
    public static GameObject Prefab(string name, float width = 1, float height = 1)
    {
        return Sprite(name, EngineHost.Prefabs, 0, 0, width, height);
    }

    public static TextMesh Text(string name, Transform parent, string text, float x = 0, float y = 0, bool localise = false)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<MeshRenderer>();
        TextMesh tm = go.AddComponent<TextMesh>();
        tm.text = text;
        if (localise) go.AddComponent<LocaliseText>();
        return tm;
    }

    public static AnimationClip Clip(string name, float length, WrapMode mode, params AnimationEvent[] events)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = mode };
        foreach (AnimationEvent e in events) clip.AddEvent(e);
        return clip;
    }

    public static AnimationEvent Event(float time, string function, string parameter = null)
    {
        return new AnimationEvent { time = time, functionName = function, stringParameter = parameter };
    }

    /// <summary>The first clip is the default one.</summary>
    public static Animation Anim(GameObject go, bool playAutomatically, params AnimationClip[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        a.playAutomatically = playAutomatically;
        foreach (AnimationClip c in clips) a.AddClip(c, c.name);
        return a;
    }
}
