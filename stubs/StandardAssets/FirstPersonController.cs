// Stand-in for Unity Standard Assets (UnityStandardAssets.Characters.FirstPerson.FirstPersonController, as extended by the game): the cave player's look control; walking is not simulated.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public Camera PlayerCamera;
        public MouseLook m_MouseLook = new MouseLook();

        private void Start()
        {
            ResetMouseLook();
        }

        private void Update()
        {
            m_MouseLook.LookRotation(transform, PlayerCamera.transform);
        }

        /// <summary>The current body and camera rotations become the new look baseline.</summary>
        public void ResetMouseLook()
        {
            m_MouseLook.Init(transform, PlayerCamera.transform);
        }
    }
}
