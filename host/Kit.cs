/*
 * Creates the bare objects that the scene builders assemble. Obj and Ui make GameObjects and UI
 * elements under an optional parent and set them active or not. Make, Text, Image, Button and Mesh
 * add a component to one of those and return it. The remaining helpers make clips, sounds,
 * materials, sprites, particle systems and curves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the editor would give a scene: plain objects, blank art, UI elements and buttons wired to
/// the handler a scene would call.
/// </summary>
static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Parenting with worldPositionStays false keeps the new object's local transform as
        // created, instead of adjusting it to hold its world position. A null parent leaves it at
        // the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        // The active flag is applied after parenting, so an object asked to be inactive is
        // inactive itself, not only through a parent.
        go.SetActive(active);
        return go;
    }

    public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>A UI element: an object with a RectTransform under parent.</summary>
    public static GameObject Ui(string name, Transform parent, bool active = true)
    {
        // Passing RectTransform to the constructor gives the object a RectTransform in place of a
        // plain Transform, as a UI element needs.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        return Ui(name, parent, active).AddComponent<Image>();
    }

    /// <summary>A button whose onClick calls method on target, as a scene wires it.</summary>
    public static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null, bool active = true)
    {
        var b = Ui(name, parent, active).AddComponent<Button>();
        b.gameObject.AddComponent<Image>();
        // Without a target no listener is added and method is ignored. Callers that need the
        // listener on a component of the button itself add it afterwards.
        if (target != null) b.onClick.AddPersistentListener(target, method);
        return b;
    }

    public static AnimationClip Clip(string name, float length, WrapMode wrap = WrapMode.Default)
    {
        return new AnimationClip { name = name, length = length, wrapMode = wrap };
    }

    /// <summary>An Animation holding the clips, the first one the default.</summary>
    public static Animation Anim(GameObject go, params AnimationClip[] clips)
    {
        var a = go.AddComponent<Animation>();
        a.clips.AddRange(clips);
        // With no clips, the default clip is left as AddComponent made it.
        if (clips.Length > 0) a.clip = clips[0];
        return a;
    }

    public static AudioClip Sound(string name, float length = 0.5f)
    {
        return new AudioClip { name = name, length = length };
    }

    public static Material Material(string name, Color color)
    {
        return new Material { name = name, color = color };
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>A blank mesh: a renderer sized by the transform's scale.</summary>
    public static MeshRenderer Mesh(string name, Transform parent, Vector3 localPosition, Vector3 scale, Material material = null)
    {
        var r = Make<MeshRenderer>(name, parent);
        r.transform.localPosition = localPosition;
        r.transform.localScale = scale;
        // A null material becomes a new white material named after the mesh, so a mesh built
        // without one never shares its material with another.
        r.sharedMaterial = material ?? Material(name, Color.white);
        return r;
    }

    public static ParticleSystem Particles(string name, Transform parent, float duration = 1f, bool loop = false, bool active = true)
    {
        var p = Make<ParticleSystem>(name, parent, active);
        p.duration = duration;
        p.loop = loop;
        return p;
    }

    public static AnimationCurve Curve(params float[] timeValuePairs)
    {
        // Values are read as time, value pairs, and an odd trailing value is dropped by the
        // integer division. Curve(0, 0, 1, 2) gives keys (0, 0) and (1, 2); Curve(0, 0, 1) gives
        // only (0, 0).
        var keys = new Keyframe[timeValuePairs.Length / 2];
        for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValuePairs[2 * i], timeValuePairs[2 * i + 1]);
        return new AnimationCurve(keys);
    }
}
