/*
 * Swaps an intact object for a dissolvable copy. Enabling shows the original, dissolving or
 * reversing shows the copy and runs its effect, and Reset restores the original.
 */
using UnityEngine;

public class FragmentumWithSwitch : MonoBehaviour {

	public GameObject OriginalObject;
	public FragmentumDissolve DissolveObject;
	
	void OnEnable () {
		OriginalObject.gameObject.SetActive (true);
		DissolveObject.gameObject.SetActive (false);
	}

	public void Dissolve(float duration)
	{
		OriginalObject.gameObject.SetActive (false);
		DissolveObject.gameObject.SetActive (true);
		DissolveObject.Dissolve (duration);
	}

	public void ReverseDissolve(float duration)
	{
		// Reverse also starts from the copy, since the effect plays on the dissolve object, not
		// the original.
		OriginalObject.gameObject.SetActive (false);
		DissolveObject.gameObject.SetActive (true);
		DissolveObject.ReverseDissolve (duration);
	}
    
    public void Reset()
    {
        // The copy is reset before being hidden, so its next activation starts from the initial
        // state.
        DissolveObject.Reset();
        OriginalObject.gameObject.SetActive(true);
        DissolveObject.gameObject.SetActive(false);
    }
}
