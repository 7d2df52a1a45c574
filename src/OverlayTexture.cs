using UnityEngine;

/// <summary>
/// The texture drawn over a UI graphic, such as a button's text or a card's label.
/// </summary>
public class OverlayTexture : MonoBehaviour
{
    public Texture overlayTexture;
}
