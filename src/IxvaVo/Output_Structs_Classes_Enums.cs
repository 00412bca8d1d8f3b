/*
 * Models planes of existence as nested structs. Material_Plane holds NeverRage, Upper_Planes a
 * Positive_Plane that holds Elysium, Lower_Planes a Negative_Plane, and Outer_Plane_Of_Existance a
 * name with an Astral_Plane. Several are empty, and none is marked Serializable.
 */
using UnityEngine;

namespace IxvaVo
{
    public struct Inner_Plane_Of_Existance{
    public string name;
    }

    public struct Material_Plane{
    public NeverRage neverRage;
    }
    public struct Upper_Planes{
    public Positive_Plane positive_Plane;
    }
    public struct Lower_Planes{
    public Negative_Plane _Negative_Plane;
    }
    public struct Outer_Plane_Of_Existance {
    public string name;
    public Astral_Plane _Astral_Plane;
    }
    public struct Positive_Plane {
    public Elysium _Elysium;
    }
    public struct Negative_Plane {
    }
    public struct NeverRage {
    }
    public struct Ethereal_Upper_Plane {
    }
    public struct Ethereal_Lower_Plane {
    }
    public struct Elemental_Chaos_Upper_Plane {
    }
    public struct Elemental_Chaos_Lower_Plane {
    }

/// <summary>
/// head is 0, r_ear 1 and l_ear 2, which are the integers these IDs map to.
/// </summary>
public enum character_mesh_selection_id{
    head,
    r_ear,
    l_ear,
}

}
