/*
 * Keeps the active terrain's basemap distance equal to the main camera's far clip plane, in play
 * mode and in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderTerrain : MonoBehaviour
{

  void Start ()
  {
    Terrain.activeTerrain.basemapDistance = Camera.main.farClipPlane;
  }
  void Update ()
  {
    Terrain.activeTerrain.basemapDistance = Camera.main.farClipPlane;
  }
}
