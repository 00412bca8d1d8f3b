/*
 * Billboard component that turns a small health canvas to match the main camera's rotation each
 * frame. Through HealthListener_Interface it also stores the entity it reports on.
 */
using UnityEngine;


namespace IxvaVo
{
    public class MiniHealthCanvas : MonoBehaviour,HealthListener_Interface
    {
        [MelvoLor.Utility.ReadOnly_Utility]
        public Entity thisEntity;
        public void ReceiveDataFor(Entity entityScript)
        {
            thisEntity = entityScript;
        }
        void Update()
        {
            if (Camera.main != null && Camera.main.isActiveAndEnabled)
            {
                // Aims the canvas's forward axis opposite the camera's forward, with the camera's
                // up. The canvas stays parallel to the view plane instead of turning toward the
                // camera's position.
                transform.LookAt
             (
                 transform.position + Camera.main.gameObject.transform.rotation * Vector3.back,
                 Camera.main.gameObject.transform.rotation * Vector3.up);
            }
        }
    }

}
