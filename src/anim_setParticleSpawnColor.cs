/*
 * setParticleColor sets the start color of the first ParticleSystem found on this object or its
 * children to particleColor.
 */
using UnityEngine;

public class anim_setParticleSpawnColor : MonoBehaviour
{
    public Color particleColor = Color.red;

    void setParticleColor()
    {
        ParticleSystem ps = gameObject.transform.GetComponentInChildren<ParticleSystem>();
        ps.startColor = particleColor;
    }
}
