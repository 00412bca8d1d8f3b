using System;
using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// Walks the device user's character controller by the keyboard input and turns the user to
    /// face where it walks.
    /// </summary>
    [Serializable]
    public struct Device_User_CharacterController_Free_Movement
    {
        private GlobalUser thisGlobalUser;
        public float currentSpeed;

        public void Set_Default_Values(GlobalUser globalUser)
        {
            thisGlobalUser = globalUser;
        }

        /// <summary>
        /// Input x moves along world right and y along world forward, at the entity's walk speed
        /// (the stats' defaults when the entity holds none) per second.
        /// </summary>
        public void Generate_Gameplay_System_Default_FreeMovement_Values(Vector2 input)
        {
            BODY_MOVEMENT_STATS movementStats = thisGlobalUser._Entity.IdentityData.Character.Body.MOVEMENT_STATS ?? new BODY_MOVEMENT_STATS();
            Vector3 direction = new Vector3(input.x, 0, input.y);

            currentSpeed = movementStats.walk_Speed * direction.magnitude;
            thisGlobalUser.characterController.Move(direction * currentSpeed * Time.deltaTime);

            if (direction != Vector3.zero)
            {
                thisGlobalUser.transform.rotation = Quaternion.LookRotation(direction);
            }
        }

        public void _Animate()
        {
            Animator animator = thisGlobalUser.GetComponent<Animator>();

            if (animator != null)
            {
                animator.SetFloat("speed", currentSpeed);
            }
        }
    }
}
