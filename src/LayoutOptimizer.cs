using ObreMex.SuperInvoke;
using UnityEngine;
using UnityEngine.UI;

public class LayoutOptimizer : MonoBehaviour {

    [SerializeField] bool _cacheAtTheBeginning;
    [SerializeField] LayoutGroup[] _layouts;
    [SerializeField] ContentSizeFitter[] _sizeFitters;
    [SerializeField] LayoutElement[] _layoutElements;


    void Start()
    {
        // With caching on, the serialized arrays are replaced by every layout component found
        // under this object, including inactive ones are excluded by default in
        // GetComponentsInChildren.
        if(_cacheAtTheBeginning)
        {
            _layouts = GetComponentsInChildren<LayoutGroup>();
            _sizeFitters = GetComponentsInChildren<ContentSizeFitter>();
            _layoutElements = GetComponentsInChildren<LayoutElement>();
        }
    }

    /// <summary>
    /// Set all cached layouts active state to target. Works in 1 frame and usually fail.
    /// </summary>
    public void SetLayoutsActiveNow(bool isActive)
    {
        foreach (var layout in _layouts)
        {
            layout.enabled = isActive;
        }

        foreach (var sizeFitter in _sizeFitters)
        {
            sizeFitter.enabled = isActive;
        }

        foreach (var layoutElement in _layoutElements)
        {
            layoutElement.enabled = isActive;
        }
    }

    /// <summary>
    /// Set all cached layouts active state to target after frames waiting. 
    /// In most cases you need to wait for 1 frame, but there can be need to wait more.
    /// </summary>
    public void SetLayoutsActiveAfterFrames(bool isActive, int framesSkipped)
    {
        // The toggle is deferred by framesSkipped frames so the layouts can finish their pass
        // before being switched.
        SuperInvoke.SkipFrames(framesSkipped, () =>
        {
            SetLayoutsActiveNow(isActive);
        });
    }

}
