/*
 * Nine particle effect kinds; Max equals 9, their count.
 */
using UnityEngine;

public enum ParticleType
{
    Particle_Fire, Particle_SmokePuff, Particle_GemBlue, Particle_GemGreen, Particle_GemOrange, Particle_GemPurple,  Particle_Hit, Particle_Stars, Particle_BridgeBroken,
    Max
}
