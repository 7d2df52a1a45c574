// Stand-in for PlayMaker (HutongGames.PlayMaker.FsmVariables, FsmInt): named variables, with the global set.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class FsmInt
    {
        public int Value { get; set; }
    }

    public class FsmVariables
    {
        private static FsmVariables _globalVariables;

        public static FsmVariables GlobalVariables
        {
            get { return _globalVariables ?? (_globalVariables = new FsmVariables()); }
        }

        private readonly Dictionary<string, FsmInt> _ints = new Dictionary<string, FsmInt>();

        /// <summary>The project's variables are not declared in advance: a name asked for is made at 0.</summary>
        public FsmInt FindFsmInt(string name)
        {
            FsmInt variable;
            if (!_ints.TryGetValue(name, out variable))
            {
                variable = new FsmInt();
                _ints[name] = variable;
            }
            return variable;
        }
    }
}
