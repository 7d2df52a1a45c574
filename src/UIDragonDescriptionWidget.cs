/*
 * Shows a localized description text chosen by the dragon's type.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

  public class UIDragonDescriptionWidget : MonoBehaviour
  {
    [Header("UI-Elements")]
    [SerializeField] private Text _dragonDescription; 
    
    public void Initialize(DragonResource resource)
    {
      _dragonDescription.text = GetDescriptionByType(resource.GetDragonType());
    }

    private string GetDescriptionByType(DragonType type)
    {
      switch (type)
      {
        case DragonType.Mouse:
          return ScriptLocalization.Get("UI/Dragons/Descriptions/Mouse");
        case DragonType.Tiger:
          return ScriptLocalization.Get("UI/Dragons/Descriptions/Tiger");
        case DragonType.Water:
          // Water dragons use the Dolphin description key; any other unlisted type gets an empty
          // string.
          return ScriptLocalization.Get("UI/Dragons/Descriptions/Dolphin");
        default:
          return string.Empty;
      }
    }
  }
