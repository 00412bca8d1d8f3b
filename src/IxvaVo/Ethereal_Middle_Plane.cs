namespace IxvaVo
{
    /// <summary>
    /// Middle Plane is only AVAILABLE TO new class(AKA new to game)
    /// </summary>
    public struct Ethereal_Middle_Plane
    {
        //-....-:H::o::o::d:-....- (Test Based Spawn Plane) -....-:H::o::o::d:-....-
        public Material_Plane material_Plane;
    }
}
