/*
 * Exposes roulette tuning values from an assigned Configuration, adjusting several of them when
 * they are read.
 */
using UnityEngine;

public class RouletteConfigModel : MonoBehaviour {

    [SerializeField]
    private Configuration _newConfig;
    public Configuration NewConfig{get{return _newConfig;}}
    public float MinSpeed{ get{return NewConfig.Roulette.MinSpeed;} }
    /// <summary>
    /// The start speed is one above the configured minimum.
    /// </summary>
    public float StartSpeed{ get{return NewConfig.Roulette.MinSpeed + 1;} }
    public float MaxSpeed{ get{return NewConfig.Roulette.MaxSpeed;} }
    public float StartAccelerationTime{ get{return NewConfig.Roulette.StartAccelerationTime;} }
    public float MinScaleValue{ get{return NewConfig.Roulette.ScaleChanging.rangeStart;} }
    public float MaxScaleValue{ get{return NewConfig.Roulette.ScaleChanging.rangeEnd;} }
    /// <summary>
    /// For example, a configured 0.5 gives -1.5, while the hiding value is fixed at 1.
    /// </summary>
    public float RelativeShowingValue{ get { return -1f - NewConfig.Roulette.RelativeShowHideValue; } }
    public float RelativeHidingValue{ get{return 1f;} }
    public float AnimationTime{get {return NewConfig.Roulette.AnimationTime;}}
    public Vector2 ElementSize{ get{return NewConfig.Roulette.ElementSize;} }
    public float RouletteRadiusMultiplier{ get{return NewConfig.Roulette.RouletteRadiusMultiplier;} }

    /// <summary>
    /// Twice the visible count, so 5 visible elements gives 10.
    /// </summary>
    public int ElementsCount{ get{return NewConfig.Roulette.VisibleElementsCount*2;} }


    public int IdleScrollsCount{ get{return NewConfig.Roulette.IdleScrollsCount;} }

    /// <summary>
    /// One is subtracted and the result is clamped to the range 1 to 10: 4 gives 3, 1.5 gives 1,
    /// and 15 gives 10.
    /// </summary>
    public float DecelerationTime{ get{ return Mathf.Clamp(NewConfig.Roulette.DecelerationTime-1f,1f,10f);} }

    public int EmptyElementsCount{ get{return NewConfig.Roulette.EmptyElementsCount;} }

}
