using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// Sprites of the items that inventory slots show.
    /// </summary>
    public class SpellDataBase_Template : ScriptableObject
    {
        public Sprite EmberSprite;
    }

    /// <summary>
    /// Marks the loot chest whose animation hands out items.
    /// </summary>
    public class LootChestAnimationTrigger : MonoBehaviour
    {
    }
}
