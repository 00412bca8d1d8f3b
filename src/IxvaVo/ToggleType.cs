/*
 * Toggle kinds; None is zero, so an unset field reads as None.
 */
using UnityEngine;

namespace IxvaVo
{
  public enum ToggleType
  {
      None,
      Full_Screen
  }

}
