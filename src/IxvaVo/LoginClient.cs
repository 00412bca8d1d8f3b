using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo
{
    /// <summary>
    /// The signed-in user, as the launcher scene leaves it, kept across scenes. Signing in is the
    /// sign-in service's work and is not done here.
    /// </summary>
    public class LoginClient : MonoBehaviour
    {
        public static LoginClient _Script;

        public string DeviceUser_NAME;
        public string DeviceUser_PrivateID;
        public string DeviceUser_PublicID;
        public float DeviceUser_Zone_Number;
        public float DeviceUser_Zone_Section_Number;

        public GameObject LauncherCamera;
        public Text loginErrorAlert;
        public GameObject PlayButton_;

        /// <summary>
        /// Keeps one instance across scenes; a later duplicate destroys its own GameObject.
        /// </summary>
        void OnEnable()
        {
            if (_Script == null)
            {
                _Script = this;
            }
            else if (_Script != this)
            {
                Destroy(this.gameObject);
                return;
            }

            DontDestroyOnLoad(this.gameObject);
        }
    }
}
