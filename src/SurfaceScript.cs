/*
 * Gives the surface its own copy of the 'surfaceMaterial' resource when the parent's materialType
 * is 0, and of 'surfaceAlphaMaterial' otherwise. Its alpha is set to the parent's surfaceOpacity.
 */
using UnityEngine;

public class SurfaceScript : MonoBehaviour
{
    void Start()
    {
        Material mat;
        if (transform.parent.GetComponent<MarkerScript>().objectScript.materialType == 0)
            mat = (Material)Instantiate(Resources.Load("surfaceMaterial", typeof(Material)));
        else
            mat = (Material)Instantiate(Resources.Load("surfaceAlphaMaterial", typeof(Material)));
        Color col = mat.color;
        col.a = transform.parent.GetComponent<MarkerScript>().objectScript.surfaceOpacity;
        mat.color = col;
        // The material was instantiated first, so the alpha change affects only this copy and not
        // the loaded asset.
        gameObject.GetComponent<Renderer>().sharedMaterial = mat;
    }
}
