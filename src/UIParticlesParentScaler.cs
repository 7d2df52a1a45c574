using UnityEngine;

public class UIParticlesParentScaler : MonoBehaviour
{
    public Transform Parent;
    public float Multiplier;

    private bool _settingScaleInChildren;

    private Transform _cachedTransform;

    private void Update()
    {
        // The early return compares this object's scale to the parent's raw scale, not the
        // multiplied one. With a Multiplier other than 1 the two never match, so the scale is
        // rewritten every frame.
        if (Parent == null || cachedTransform.localScale == Parent.localScale)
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
        // Child scaling can only be switched on; nothing here turns it back off.
        _settingScaleInChildren = true;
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
