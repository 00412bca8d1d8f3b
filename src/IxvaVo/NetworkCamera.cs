using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// The device user's own camera.
    /// </summary>
    public class NetworkCamera : MonoBehaviour
    {
        /// <summary>
        /// Switches the camera on, so it becomes the main camera.
        /// </summary>
        public void EnableCamera()
        {
            gameObject.SetActive(true);
            GetComponent<Camera>().enabled = true;
        }
    }
}
