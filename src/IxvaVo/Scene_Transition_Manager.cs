using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo
{
    /// <summary>
    /// The loading screen shown while the game world spawns the device user.
    /// </summary>
    public class Scene_Transition_Manager : MonoBehaviour
    {
        public Image splashImage;
        public bool isLoading;

        /// <summary>
        /// The world is ready: hides the splash image and the loading screen.
        /// </summary>
        public void Load()
        {
            splashImage.gameObject.SetActive(false);
            gameObject.SetActive(false);
            isLoading = false;
        }
    }
}
