/*
 * An empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace IxvaVo
{
    public class User_Data_Unpacker : MonoBehaviour
    {
    }
}
