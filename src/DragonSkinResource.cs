/*
 * Inspector-configured dragon skin with a number, body and eye materials and an icon, exposed
 * through read-only getters; its id comes from ResourceModel.
 */
using UnityEngine;

public class DragonSkinResource : ResourceModel
{
    [SerializeField]
    private int _skinNumber;
    
    [SerializeField]
    private Material _skinMaterial;
    
    [SerializeField]
    private Material _eyesMaterial;
    
    [SerializeField]
    private Sprite _icon;

    public Material GetMaterial()
    {
        return _skinMaterial;
    }

    public Material GetEyesMaterial()
    {
        return _eyesMaterial;
    }

    public int GetNumber()
    {
        return _skinNumber;
    }

    public Sprite GetIcon()
    {
        return _icon;
    }
}
