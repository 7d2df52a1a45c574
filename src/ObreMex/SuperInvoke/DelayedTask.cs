using UnityEngine;

namespace ObreMex.SuperInvoke
{
    /// <summary>
    /// A task that will be processed after its delay time.
    /// This is the blue print for calling Method(a method) after DelayTime
    /// (a time given as a number).
    /// </summary>
    public class DelayedTask
    {
        // Constructor.
        public DelayedTask(System.Action method, float delayTime)
        {
            // The action is stored as given, with no null check, so a null method is kept as is.
            Method = method;
            // The delay is not clamped, so zero or negative values are stored unchanged.
            DelayTime = delayTime;
        }

        /// <summary>
        /// The method to call once the delay has passed.
        /// </summary>
        public System.Action Method { get; set; }

        /// <summary>
        /// How long we are going to wait to process this method.
        /// </summary>
        public float DelayTime { get; set; }
    }
}
