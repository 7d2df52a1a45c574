// Stand-in for SuperInvoke (ObreMex.SuperInvoke): a chain of methods and delays run as one job.
using System;
using System.Collections.Generic;

namespace ObreMex.SuperInvoke
{
    public interface ISuperInvokeSequence
    {
        void AddMethod(Action method);

        void AddDelay(float delay);

        void AddSequence(ISuperInvokeSequence sequence);

        Job Run();
    }

    internal class SuperInvokeSequence : ISuperInvokeSequence
    {
        // Each step is an Action to call or a float delay in seconds.
        internal readonly List<object> Steps = new List<object>();

        public void AddMethod(Action method)
        {
            Steps.Add(method);
        }

        public void AddDelay(float delay)
        {
            Steps.Add(delay);
        }

        public void AddSequence(ISuperInvokeSequence sequence)
        {
            Steps.AddRange(((SuperInvokeSequence)sequence).Steps);
        }

        public Job Run()
        {
            return SuperInvoke.Start(new Job(new List<object>(Steps), null));
        }
    }
}
