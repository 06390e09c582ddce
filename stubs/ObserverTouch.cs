// Replacement for the touch library that the menus and the HUD use, written here from the game's calls: a
// touch on a collider raises TouchDown and TouchUp on its ObserverCollider. A touch reaches a collider only
// while it is enabled and its object is active with no zero scale on it or above it.
using UnityEngine;

public delegate void ObserverColliderTouchEventHandler(ObserverTouch source);

public class ObserverTouch
{
    public Collider TouchCollider;
}

public class ObserverCollider : MonoBehaviour
{
    public event ObserverColliderTouchEventHandler TouchDown;
    public event ObserverColliderTouchEventHandler TouchUp;

    /// <summary>Whether the object is on show: active, with no zero scale on it or above it.</summary>
    public static bool Visible(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.localScale.x == 0 || t.localScale.y == 0) return false;
        return true;
    }

    /// <summary>The start program's touch, down or up; false when it can't reach the collider.</summary>
    public bool Touch(bool down)
    {
        Collider c = GetComponent<Collider>();
        if (c == null || !c.enabled || !Visible(gameObject)) return false;
        ObserverColliderTouchEventHandler handler = down ? TouchDown : TouchUp;
        if (handler != null) handler(new ObserverTouch { TouchCollider = c });
        return true;
    }
}
