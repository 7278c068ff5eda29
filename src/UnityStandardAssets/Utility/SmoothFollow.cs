using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        // The target we are following
        [SerializeField]
        public Transform target;
        // The distance in the x-z plane to the target
        [SerializeField]
        private float distance = 10.0f;
        // the height we want the camera to be above the target
        [SerializeField]
        private float height = 5.0f;
        /// <summary>
        /// The lerp factor is damping times frame time, so 2 at 60 fps closes about 3% of the gap
        /// each frame. At 0 the camera never turns.
        /// </summary>
        [SerializeField]
        private float rotationDamping;
        /// <summary>
        /// At the default 0 the camera keeps its current height.
        /// </summary>
        [SerializeField]
        private float heightDamping;

        // Use this for initialization
        void Start() { }

        // Update is called once per frame
        void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target)
                return;

            // Calculate the current rotation angles
            var wantedRotationAngle = target.eulerAngles.y;
            var wantedHeight = target.position.y + height;

            var currentRotationAngle = transform.eulerAngles.y;
            var currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // The offset uses the damped yaw, not the target's own yaw. With distance 10 the
            // camera stays 10 units behind on the x-z plane.
            transform.position -= currentRotation*Vector3.forward*distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

            // Always look at the target
            transform.LookAt(target);
        }
    }
}
