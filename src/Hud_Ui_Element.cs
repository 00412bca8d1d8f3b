/*
 * Component with empty Start and Update hooks; adding it changes nothing.
 */
using UnityEngine;

public class Hud_Ui_Element : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
