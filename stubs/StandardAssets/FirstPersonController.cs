// Stand-in for Unity Standard Assets (UnityStandardAssets.Characters.FirstPerson.FirstPersonController, as extended by the game): the cave player's look, and its walk by the "Horizontal"/"Vertical" virtual axes.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public Camera PlayerCamera;
        public MouseLook m_MouseLook = new MouseLook();
        public float m_WalkSpeed = 3f;

        private void Start()
        {
            ResetMouseLook();
        }

        private void Update()
        {
            m_MouseLook.LookRotation(transform, PlayerCamera.transform);
            var input = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0f, CrossPlatformInputManager.GetAxis("Vertical"));
            transform.position += transform.rotation * input * (m_WalkSpeed * Time.deltaTime);
        }

        /// <summary>The current body and camera rotations become the new look baseline.</summary>
        public void ResetMouseLook()
        {
            m_MouseLook.Init(transform, PlayerCamera.transform);
        }
    }
}
