/*
 * Prototype stubs: a helper that ignores its input and returns a fixed string, plus an empty
 * key-binding asset and component.
 */
using IxvaVo;
using UnityEngine;
using static IxvaVo.UiManager;

namespace IxvaVo.Prototype
{ 
    public static class ExtensionMethodExample
    {
        /// <summary>
        /// Returns "fhi" for any argument, null included.
        /// </summary>
        public static string Test(string inputstring)
        {
            return "f" + "hi";
        }
    }

    /// <summary>
    /// keybindManager/preference
    /// </summary>
    [CreateAssetMenu(fileName = "keyBinding", menuName = "Keybinding")]
    public class keyBinding : ScriptableObject
    {

    }
    public class keyBinding_inputManager : MonoBehaviour
    {

    } 
}
