/*
 * Hides scene preview content for GameWorld: _DisableProps deactivates every previewObject only
 * when DisableSelf is set, and DisableCamera switches off DefaultCamera's object when one is
 * assigned.
 */
using UnityEngine;

namespace IxvaVo
{
    public class PreviewArea : MonoBehaviour
    {
        public bool DisableSelf;
        public GameObject[] previewObject;
        public Camera DefaultCamera;
        public void _DisableProps()
        {
            if (!DisableSelf) { return; }


            foreach (GameObject gameObject in previewObject)
            {
                gameObject.gameObject.SetActive(false);
            }
        }

        public void DisableCamera()
        {
          if(DefaultCamera != null)
            {
                DefaultCamera.gameObject.SetActive(false);
            }
        }
    }
}
