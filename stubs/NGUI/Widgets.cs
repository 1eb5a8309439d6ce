// Stand-in for NGUI's widgets, UIEventListener and NGUITools (global namespace, as in NGUI; nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIScrollView : MonoBehaviour
{
    public virtual void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>Lays its active children out in a column, cellHeight apart, on the Update after repositionNow is set.</summary>
public class UITable : MonoBehaviour
{
    public bool repositionNow;
    public float cellHeight = 60f;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        float y = 0f;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(0f, y, 0f);
            y -= cellHeight;
        }
    }
}

/// <summary>Input arrives through these delegates (the host and the tests call them).</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public static class NGUITools
{
    /// <summary>Sets the layer on go and all its children.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        SetChildLayer(go.transform, layer);
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t) SetLayer(child.gameObject, layer);
    }

    /// <summary>Raises the widgets' draw depth in NGUI; nothing is drawn here.</summary>
    public static void BringForward(GameObject go) { }

    /// <summary>An instance of prefab under parent, with a reset local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
