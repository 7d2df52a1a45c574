using UnityEngine;

/// <summary>
/// Switches the dragon's eyes between states; state 1 is the open default the area behaviours
/// restore.
/// </summary>
public class DragoEyes : MonoBehaviour
{
    [SerializeField] private GameObject[] _eyesStates;

    /// <summary>
    /// Only the object at the given index stays active.
    /// </summary>
    public void Eyes(int state)
    {
        for (int i = 0; i < _eyesStates.Length; i++)
        {
            _eyesStates[i].SetActive(i == state);
        }
    }
}
