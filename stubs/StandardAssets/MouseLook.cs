// Stand-in for Unity Standard Assets (UnityStandardAssets.Characters.FirstPerson.MouseLook, as extended by the game): turns body and camera by the "Mouse X"/"Mouse Y" virtual axes.
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MouseLook
    {
        [Serializable]
        public class DeltaSettings
        {
            public float XDeltaFactor = 1f;
            public float YDeltaFactor = 1f;
            public float DeltaSmoothFactor;
        }

        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        public bool EnableCameraRotation = true;
        public DeltaSettings Extensions = new DeltaSettings();

        private Quaternion _characterTargetRot = Quaternion.identity;
        private Quaternion _cameraTargetRot = Quaternion.identity;

        /// <summary>Takes the current rotations as the starting point.</summary>
        public void Init(Transform character, Transform camera)
        {
            _characterTargetRot = character.localRotation;
            _cameraTargetRot = camera.localRotation;
        }

        /// <summary>Horizontal input turns the body about y, vertical input tilts the camera about x.</summary>
        public void LookRotation(Transform character, Transform camera)
        {
            if (!EnableCameraRotation)
                return;
            float yRot = CrossPlatformInputManager.GetAxis("Mouse X") * XSensitivity * Extensions.XDeltaFactor;
            float xRot = CrossPlatformInputManager.GetAxis("Mouse Y") * YSensitivity * Extensions.YDeltaFactor;
            _characterTargetRot *= Quaternion.Euler(0f, yRot, 0f);
            _cameraTargetRot *= Quaternion.Euler(-xRot, 0f, 0f);
            character.localRotation = _characterTargetRot;
            camera.localRotation = _cameraTargetRot;
        }
    }
}
