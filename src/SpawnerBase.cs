/*
 * Returns a uniformly random unit direction; _radius is not applied here.
 */
using UnityEngine;

public class SpawnerBase : MonoBehaviour
{
    [SerializeField] private protected float _radius;
    public Vector3 GetPosSphere() {
        float g1 = NextGaussian();
        float g2 = NextGaussian();
        float g3 = NextGaussian();
    
        var v = new Vector3(g1, g2, g3);
        // Three Box–Muller normal samples are rotation-symmetric, so normalizing them is uniform
        // over the sphere.
        return v.normalized;
    }
    
    private float NextGaussian() {
            float u1 = 1.0f - UnityEngine.Random.value;
            float u2 = 1.0f - UnityEngine.Random.value;
            return Mathf.Sqrt(-2.0f * Mathf.Log(u1)) * Mathf.Sin(2.0f * Mathf.PI * u2);
    }
}
