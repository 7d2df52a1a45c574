/*
 * Applies one dissolve, reverse or reset call to every listed FragmentumWithSwitch with the same
 * duration. The secondary objects are hidden on dissolve and shown again on reverse or reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class FragmentumDissolveGroup : MonoBehaviour {

	public List<FragmentumWithSwitch> DissolveObjects;
    public List<GameObject> SecondaryObjects;

    public void Dissolve(float duration)
    {
        foreach (var dissolveObject in DissolveObjects)
        {
            dissolveObject.Dissolve(duration);
        }
        // Secondary objects switch instantly, without the timed effect the dissolve objects get.
        SecondaryObjects.ForEach(o => o.gameObject.SetActive(false));
    }

    public void ReverseDissolve(float duration)
    {
        foreach (var dissolveObject in DissolveObjects)
        {
            dissolveObject.ReverseDissolve(duration);
        }
        SecondaryObjects.ForEach(o => o.gameObject.SetActive(true));
    }
    
    public void Reset()
    {
        foreach (var dissolveObject in DissolveObjects)
        {
            dissolveObject.Reset();
        }
        SecondaryObjects.ForEach(o => o.gameObject.SetActive(true));
    }
}
