// Stand-in for SuperInvoke (ObreMex.SuperInvoke): runs methods after delays or skipped frames, with tags, on the stand-in clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObreMex.SuperInvoke
{
    public static class SuperInvoke
    {
        private static readonly List<Job> Jobs = new List<Job>();
        private static SuperInvokeRunner _runner;

        public static Job Run(Action method, float delay)
        {
            return Run(method, delay, null);
        }

        public static Job Run(float delay, string tag, Action method)
        {
            return Run(method, delay, tag);
        }

        public static Job Run(Action method, float delay, string tag)
        {
            var sequence = new SuperInvokeSequence();
            sequence.AddDelay(delay);
            sequence.AddMethod(method);
            return Start(new Job(sequence.Steps, tag));
        }

        public static Job SkipFrames(int frames, Action method)
        {
            var job = new Job(new List<object> { method }, null);
            job.Frames = frames;
            return Start(job);
        }

        public static ISuperInvokeSequence CreateSequence()
        {
            return new SuperInvokeSequence();
        }

        // Kills every pending job carrying one of the tags.
        public static void Kill(params string[] tags)
        {
            foreach (var job in Jobs)
            {
                if (job.Tag != null && Array.IndexOf(tags, job.Tag) >= 0) job.Kill();
            }
        }

        internal static Job Start(Job job)
        {
            if (_runner == null)
            {
                // A fresh world (first use or after Engine.Reset()): jobs of the old one are dropped.
                Jobs.Clear();
                var go = new GameObject("[SuperInvoke]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<SuperInvokeRunner>();
            }
            Jobs.Add(job);
            return job;
        }

        internal static void Update()
        {
            foreach (var job in Jobs.ToArray()) job.Tick(Time.deltaTime);
            Jobs.RemoveAll(j => j.Done);
        }
    }

    internal class SuperInvokeRunner : MonoBehaviour
    {
        private void Update()
        {
            SuperInvoke.Update();
        }
    }
}
