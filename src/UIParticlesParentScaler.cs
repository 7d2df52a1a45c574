using UnityEngine;

public class UIParticlesParentScaler : MonoBehaviour
{
    public Transform Parent;
    public float Multiplier;

    private bool _settingScaleInChildren;

    private Transform _cachedTransform;

    private void Update()
    {
        // The early return compares this object's scale to the parent's multiplied scale, so the
        // scale is rewritten only when the parent's changes.
        if (Parent == null || cachedTransform.localScale == Parent.localScale * Multiplier)
            return;

        cachedTransform.localScale = Parent.localScale * Multiplier;

        if(_settingScaleInChildren)
            SetScaleAllChilds();
    }

    Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = gameObject.AddMissingComponent<Transform>();
            }

            return _cachedTransform;

        }
    }

    public void SetChildMultActive()
    {
        // Child scaling can only be switched on; nothing here turns it back off. The children are
        // scaled at once, as Update only does it when the parent's scale changes.
        _settingScaleInChildren = true;
        SetScaleAllChilds();
    }

    void SetScaleAllChilds()
    {
        for (int i=0;i < transform.childCount;++i)
        {
            // Each child gets this object's scale times Multiplier again, so children carry the
            // multiplier twice relative to Parent.
            transform.GetChild(i).localScale = transform.localScale * Multiplier;
        }
    }
}
