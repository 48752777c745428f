/*
 * Spawns short-lived particle effects at world positions through one static Instance. Awake
 * registers the instance. Smoke copies the smoke prefab as it is. WaveHit first tints the wave-hit
 * prefab with a random colour from a palette picked by GameStateScript.currentLevel, and moves the
 * point one unit down the z axis. Both go through instantiate, which places the copy and schedules
 * its removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleScript : MonoBehaviour
{
    public static ParticleScript Instance;
    public ParticleSystem smokeEffect;
    public ParticleSystem waveHitEffect;

    private void Awake()
    {
        // A second instance only logs an error; it still replaces Instance, so the last one to
        // wake is the one used.
        if (Instance != null)
        {
            Debug.LogError("Multiple instances of ParticleScript!");
        }
        Instance = this;
    }

    

    public void Smoke(Vector3 position)
    {
        instantiate(smokeEffect, position);
    }

    public void WaveHit(Vector3 position)
    {
        // Random.Range with int bounds excludes 3, so rand is 0 to 2 and the default colour is not
        // picked.
        int rand = Random.Range(0, 3);
        Color waveColor;       
        
        // Levels up to 1 take the first palette, 2 and 3 the second, 4 the third, and anything
        // above 4 the last; for example, currentLevel 3 with rand 1 gives (0, 0.28, 0.42).
        if(GameStateScript.currentLevel <= 1)
        {
            switch (rand)
            {
                case 0:
                    waveColor = new Color(0.07f, 0.07f, 0.8f, 1);
                    break;
                case 1:
                    waveColor = new Color(1.0f, 0.4f, 0.2f, 1);
                    break;
                case 2:
                    waveColor = new Color(0.99f, 1, 1, 1);
                    break;
                default:
                    waveColor = new Color(1.0f, 0.42f, 1, 1);
                    break;
            }
        }
        else if(GameStateScript.currentLevel <= 3)
        {
            switch (rand)
            {
                case 0:
                    waveColor = new Color(0.16f, 0.6f,  0.17f, 1);
                    break;
                case 1:
                    waveColor = new Color(0.0f, 0.28f, 0.42f, 1);
                    break;
                case 2:
                    waveColor = new Color(0.26f, 0.87f, 0.34f, 1);
                    break; 
                default:
                    waveColor = new Color(0.16f, 0.6f, 0.17f, 1);
                    break;
            }
        }
        else if(GameStateScript.currentLevel == 4)
        {
            switch (rand)
            {
                case 0:
                    waveColor = new Color(0.31f, 0.23f, 0.39f, 1);
                    break;
                case 1:
                    waveColor = new Color(0.98f, 0.9f, 0.76f, 1);
                    break;
                case 2:
                    waveColor = new Color(0.34f, 0.27f, 0.06f, 1);
                    break;
                default:
                    waveColor = new Color(0.31f, 0.23f, 0.39f, 1);
                    break;
            }
        } 
        else
        {
            switch (rand)
            {
                case 0:
                    waveColor = new Color(0.99f, 1.0f, 1.0f, 1);
                    break;
                case 1:
                    waveColor = new Color(0.77f, 0.86f, 0.93f, 1);
                    break;
                case 2:
                    waveColor = new Color(0.26f, 0.71f, 0.86f, 1);
                    break;
                default:
                    waveColor = new Color(0.31f, 0.23f, 0.39f, 1);
                    break;
            }
        }




        // The colour is written on the prefab before it is copied, so the new effect starts with
        // it, and the next call overwrites it.
        waveHitEffect.startColor = waveColor;
        position.z = position.z - 1;
        instantiate(waveHitEffect, position);
    }

    /// <summary>
    /// Copies the prefab with no rotation and destroys the copy's GameObject after startLifetime
    /// seconds; with a lifetime of 2, the effect is gone 2 s after it appears.
    /// </summary>
    private ParticleSystem instantiate(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem newParticleSystem = Instantiate(
            prefab,
            position,
            Quaternion.identity
            ) as ParticleSystem;

        // Make sure it will be destroyed
        Destroy(
            newParticleSystem.gameObject,
            newParticleSystem.startLifetime
            );

        return newParticleSystem;
    }
}
