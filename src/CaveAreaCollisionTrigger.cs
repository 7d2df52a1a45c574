/*
 * Filters physics contacts and trigger entries on this object's collider by an optional tag and an
 * optional layer name, then raises OnCollisionEvent through the overridable OnCollision. Both
 * Unity callbacks apply the same checks, and an empty tag or layer string skips that check. With
 * Once set, the collider is switched off before the event fires, so later contacts are ignored
 * until something enables it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using thelab.mvc;
using ObreMex.SuperInvoke;
using UnityEngine.Events;

public class CaveAreaCollisionTrigger : View<App> 
{
    #region Params
    public string CollisionObjectTag;
	public string CollisionObjectLayer;
	public UnityEvent OnCollisionEvent;
    private Collider _cachedCollider;
    public bool Once = true;
    #endregion

    #region Private API
    /// <summary>
    /// Looked up once on first use and cached, so GetComponent is not called on every contact.
    /// </summary>
    protected Collider cachedCollider
    {
        get
        {
            if (_cachedCollider == null)
            {
                _cachedCollider = GetComponent<Collider>();
            }
            return _cachedCollider;
        }
    }
    #endregion

    #region Unity API
    private void OnCollisionEnter(Collision collision)
    {
        print("Collision");
        if (!string.IsNullOrEmpty(CollisionObjectTag) && collision.gameObject.tag != CollisionObjectTag)
            return;
		// NameToLayer returns -1 for an unknown layer name, so a misspelt name rejects every
		// object.
		if (!string.IsNullOrEmpty(CollisionObjectLayer) && collision.gameObject.layer != LayerMask.NameToLayer(CollisionObjectLayer))
			return;

        if (Once)
        {
            // This happens before OnCollision runs, so subclasses that refuse the contact still
            // leave the collider disabled.
            cachedCollider.enabled = false;
        }

        OnCollision();
    }

    private void OnTriggerEnter(Collider other)
    {
        print("Collision");
        if (!string.IsNullOrEmpty(CollisionObjectTag) && other.gameObject.tag != CollisionObjectTag)
            return;
        if (!string.IsNullOrEmpty(CollisionObjectLayer) && other.gameObject.layer != LayerMask.NameToLayer(CollisionObjectLayer))
            return;

        if (Once)
        {
            cachedCollider.enabled = false;
        }

        OnCollision();
    }
    
    #endregion
    #region Protected API
    protected virtual void OnCollision()
    {
        OnCollisionEvent.Invoke();
    }
    #endregion
}
