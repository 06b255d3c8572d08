using UnityEngine;

/// <summary>
/// A marker of a road. objectScript is the road it belongs to, whose surface settings the marker's
/// SurfaceScript child reads.
/// </summary>
public class MarkerScript : MonoBehaviour
{
    public RoadScript objectScript;
}

/// <summary>
/// A road's surface settings: materialType 0 takes "surfaceMaterial", any other value
/// "surfaceAlphaMaterial"; surfaceOpacity is the surface's alpha.
/// </summary>
public class RoadScript : MonoBehaviour
{
    public int materialType = 0;
    public float surfaceOpacity = 1.0f;
}
