using UnityEngine;

/// <summary>
/// A UI effect (such as an item cell's burning) that is shown by activating its object and hidden
/// by deactivating it.
/// </summary>
public class UIEffect : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
