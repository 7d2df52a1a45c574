// Stand-in for Unity's animation types (Animator, AnimatorStateInfo, StateMachineBehaviour, AnimationCurve, Keyframe): parameters are kept, nothing animates.
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private ValueTable _parameters = new ValueTable();

        public void SetBool(string name, bool value) { _parameters.Set(name, value); }
        public bool GetBool(string name) { return _parameters.Get(name, false); }
        public void SetInteger(string name, int value) { _parameters.Set(name, value); }
        public int GetInteger(string name) { return _parameters.Get(name, 0); }
        public void SetFloat(string name, float value) { _parameters.Set(name, value); }
        public float GetFloat(string name) { return _parameters.Get(name, 0f); }
        // A trigger stays set (no state machine consumes it here).
        public void SetTrigger(string name) { _parameters.Set(name, true); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(""); }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name) { _name = name; }

        public bool IsName(string name) { return _name == name; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    // Data fields are [SerializeField] so JSON can describe curves.
    [System.Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }

        public Keyframe(float time, float value) { m_Time = time; m_Value = value; }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve = new Keyframe[0];

        public Keyframe[] keys { get { return m_Curve; } set { m_Curve = value; } }

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { m_Curve = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Linear between keys, clamped to the first and last.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.Experimental.Director
{
    public struct AnimatorControllerPlayable { }
}
