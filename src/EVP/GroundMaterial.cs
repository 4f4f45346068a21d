/*
 * Ties a physics material to the tire marks, particles, surface type, grip and drag used for
 * ground made of it.
 */
using UnityEngine;

namespace EVP
{
  [System.Serializable]
  public class GroundMaterial
  {
    public enum SurfaceType { Hard, Soft }


    public PhysicMaterial physicMaterial;

    public TireMarksRenderer marksRenderer;
    public TireParticleEmitter particleEmitter;

    public SurfaceType surfaceType;

    public float grip = 1f;
    public float drag = 0.1f;
  }
}
