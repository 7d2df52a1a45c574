// Stand-in for Unity's animation types (Animator, AnimatorStateInfo, StateMachineBehaviour, AnimationCurve, Keyframe): parameters are kept; states call their StateMachineBehaviours; nothing animates.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private ValueTable _parameters = new ValueTable();

        // Stand-in only: the animator controller, built by a scene or test (AddState, AddStateMachine, AddTransition).
        // A state named "Machine.State" belongs to the sub-state machine "Machine"; a machine's behaviours get
        // OnStateMachineEnter/Exit when it is entered or left, and the state callbacks of each of its states, as in Unity.
        private class State { public string name, machine; public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>(); }
        private class Transition { public string from, to, parameter; public object value; }

        private readonly List<State> _states = new List<State>();
        private readonly Dictionary<string, List<StateMachineBehaviour>> _machines = new Dictionary<string, List<StateMachineBehaviour>>();
        private readonly List<Transition> _transitions = new List<Transition>();
        private State _current;

        public void SetBool(string name, bool value) { _parameters.Set(name, value); }
        public bool GetBool(string name) { return _parameters.Get(name, false); }
        public void SetInteger(string name, int value) { _parameters.Set(name, value); }
        public int GetInteger(string name) { return _parameters.Get(name, 0); }
        public void SetFloat(string name, float value) { _parameters.Set(name, value); }
        public float GetFloat(string name) { return _parameters.Get(name, 0f); }
        // A trigger stays set until a transition on it is taken.
        public void SetTrigger(string name) { _parameters.Set(name, true); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_current == null ? "" : _current.name); }

        /// <summary>Stand-in only: adds a state with its behaviours; the first state added is the default one.</summary>
        public void AddState(string name, params StateMachineBehaviour[] behaviours)
        {
            int dot = name.LastIndexOf('.');
            var state = new State { name = name, machine = dot < 0 ? null : name.Substring(0, dot) };
            state.behaviours.AddRange(behaviours);
            _states.Add(state);
        }

        /// <summary>Stand-in only: behaviours on a sub-state machine.</summary>
        public void AddStateMachine(string machine, params StateMachineBehaviour[] behaviours) { _machines[machine] = new List<StateMachineBehaviour>(behaviours); }

        /// <summary>Stand-in only: a transition taken when the parameter has the value (a trigger: true, and it is reset).</summary>
        public void AddTransition(string from, string to, string parameter, object value)
        {
            _transitions.Add(new Transition { from = from, to = to, parameter = parameter, value = value });
        }

        /// <summary>Leaves the current state (and its machine, if the new state is outside it) and enters the named one.</summary>
        public void Play(string stateName)
        {
            var next = _states.Find(s => s.name == stateName);
            if (next == null) { Debug.LogWarning("Animator: no state " + stateName); return; }
            var old = _current;
            bool machineChanges = old == null || old.machine != next.machine;
            if (old != null)
            {
                foreach (var b in Behaviours(old)) Call(() => b.OnStateExit(this, Info(old), 0));
                if (machineChanges && old.machine != null) foreach (var b in Machine(old.machine)) Call(() => b.OnStateMachineExit(this, 0));
            }
            _current = next;
            if (machineChanges && next.machine != null) foreach (var b in Machine(next.machine)) Call(() => b.OnStateMachineEnter(this, 0));
            foreach (var b in Behaviours(next))
            {
                Call(() => b.OnStateEnter(this, Info(next), 0));
                Call(() => b.OnStateEnter(this, Info(next), 0, new AnimatorControllerPlayable()));
            }
        }

        // Each frame after the scripts' Update: the default state on the first frame, then the first transition whose
        // condition holds, then OnStateUpdate of the current state.
        internal static void UpdateAll()
        {
            foreach (var a in FindObjectsOfType<Animator>())
                if (a.enabled && a._states.Count > 0) a.Tick();
        }

        private void Tick()
        {
            if (_current == null) { Play(_states[0].name); return; }
            var t = _transitions.Find(x => x.from == _current.name && Equals(_parameters.Get<object>(x.parameter, null), x.value));
            if (t != null)
            {
                if (t.value is bool && (bool)t.value) _parameters.Set(t.parameter, false);
                Play(t.to);
                return;
            }
            var state = _current;
            foreach (var b in Behaviours(state)) Call(() => b.OnStateUpdate(this, Info(state), 0));
        }

        private IEnumerable<StateMachineBehaviour> Behaviours(State s) { return (s.machine == null ? s.behaviours : Machine(s.machine).Concat(s.behaviours)).ToList(); }

        private List<StateMachineBehaviour> Machine(string name)
        {
            List<StateMachineBehaviour> list;
            return _machines.TryGetValue(name, out list) ? list : new List<StateMachineBehaviour>();
        }

        private static AnimatorStateInfo Info(State s) { return new AnimatorStateInfo(s.name); }

        // A behaviour's exception is logged and the animator goes on, as in Unity.
        private static void Call(System.Action callback)
        {
            try { callback(); }
            catch (System.Exception e) { Engine.Exceptions.Add(e); Debug.LogException(e); }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name) { _name = name; }

        // The state's name, or its full path ("Machine.State").
        public bool IsName(string name) { return _name == name || _name.EndsWith("." + name); }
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
