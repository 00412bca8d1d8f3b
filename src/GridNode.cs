/*
 * Tints this object's material with onHover_Color while the mouse is over its collider and
 * restores the colour captured at Start when it leaves.
 */
using UnityEngine;

public class GridNode : MonoBehaviour
{
    public Color onHover_Color;
    public Color DefaultColor;

    Renderer _Renderer;

    void Start()
    {
        _Renderer = GetComponent<Renderer>();

        DefaultColor = _Renderer.material.color;
    }

    private void OnMouseEnter()
    {
        _Renderer.material.color = onHover_Color;
    }

    private void OnMouseExit()
    {
        _Renderer.material.color = DefaultColor;
    }

}
