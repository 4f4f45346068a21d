/*
 * Plain data holder of a position, normal, tangent, intensity, an index and two more positions,
 * posl and posr.
 */
using UnityEngine;

namespace EVP
{
  public class MarkPoint
  {
    public Vector3 pos = Vector3.zero;
    public Vector3 normal = Vector3.zero;
    public Vector4 tangent = Vector4.zero;
    public float intensity;
    public int lastIndex;
    public Vector3 posl = Vector3.zero;
    public Vector3 posr = Vector3.zero;
  }
}
