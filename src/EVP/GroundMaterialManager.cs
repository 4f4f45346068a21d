/*
 * Looks up the ground settings whose physics material matches the one given, by a linear search.
 */
using UnityEngine;

namespace EVP
{
  public class GroundMaterialManager : MonoBehaviour
  {
    public GroundMaterial[] groundMaterials = new GroundMaterial[0];


    public GroundMaterial GetGroundMaterial(PhysicMaterial physicMaterial)
    {
      for (int i = 0, len = groundMaterials.Length; i < len; i++)
      {
        // If several entries share a material, the earliest one wins.
        if (groundMaterials[i].physicMaterial == physicMaterial)
        {
          return groundMaterials[i];
        }
      }

      // No match, including an empty array, gives null, so callers must handle unlisted surfaces.
      return null;
    }
  }
}
