/*
 * Contract for anything that can receive damage as a float amount.
 */
using UnityEngine;

namespace IxvaVo
{
    public interface IDamagable
    {
      void TakeDamage(float amount);
    }

}
