// Stand-in for SuperInvoke (ObreMex.SuperInvoke): a running job, stepped by SuperInvoke's runner each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObreMex.SuperInvoke
{
    public class Job
    {
        private readonly List<object> _steps;
        private int _next;
        private float _wait;
        private GameObject _owner;
        private bool _hasOwner;

        internal Job(List<object> steps, string tag)
        {
            _steps = steps;
            Tag = tag;
        }

        internal string Tag { get; private set; }

        internal int Frames { get; set; }

        internal bool Done { get; private set; }

        // Kills the job once the given object is destroyed.
        public Job KillOnDestroy(GameObject owner)
        {
            _owner = owner;
            _hasOwner = true;
            return this;
        }

        public void Kill()
        {
            Done = true;
        }

        internal void Tick(float deltaTime)
        {
            if (Frames > 0)
            {
                Frames--;
                return;
            }
            _wait -= deltaTime;
            while (!Done && _wait <= 0f)
            {
                if (_hasOwner && _owner == null || _next >= _steps.Count)
                {
                    Done = true;
                    return;
                }
                var step = _steps[_next++];
                if (step is float) _wait += (float)step;
                else ((Action)step)();
            }
        }
    }
}
