/*
 * Scales a particle effect: Awake records each child system's start size, and its renderer's
 * length and velocity scales when it has one. Whenever ScaleSize changes, Update sets the
 * transform's uniform scale and rescales those recorded values.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ScaleParticles : MonoBehaviour
{

    public float ScaleSize = 1f;
    /// <summary>
    /// Flat list in hierarchy order: each system's startSize, then lengthScale and velocityScale
    /// when it has a renderer. Update reads it in the same order, so the child systems must match
    /// what Awake saw.
    /// </summary>
    private List<float> initialSizes = new List<float>();
    /// <summary>
    /// Starts at -1 so the first Update applies the scale.
    /// </summary>
    float _oldSize = -1;

    void Awake()
    {
        // Called without includeInactive, so inactive children are not recorded.
        ParticleSystem[] systems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var ps in systems)
        {
            initialSizes.Add(ps.startSize);
            var r = ps.GetComponent<ParticleSystemRenderer>();
            if (r)
            {
                initialSizes.Add(r.lengthScale);
                initialSizes.Add(r.velocityScale);
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {
        // Runs only when ScaleSize has changed; for example, a stored start size of 0.5 with
        // ScaleSize 2 becomes 1.
        if (ScaleSize != _oldSize)
        {
            gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);
            int iterator = 0;
            ParticleSystem[] systems = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in systems)
            {
                // Uses ScaleSize, so a ScaleSize of 1 gives 1 times the stored size.
                ps.startSize = initialSizes[iterator++] * ScaleSize;
                var r = ps.GetComponent<ParticleSystemRenderer>();
                if (r)
                {
                    r.lengthScale = initialSizes[iterator++] * ScaleSize;
                    r.velocityScale = initialSizes[iterator++] * ScaleSize;
                }
            }
            _oldSize = ScaleSize;
        }
    }
}
