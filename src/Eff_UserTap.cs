/*
 * Pooled tap effect: spawning from the pool plays both assigned particle systems, and despawning
 * stops them. On enable, a coroutine checks every half second whether this object's own particle
 * system, children included, is still alive, and hands the transform back to the GAMEPLAY pool
 * once it is not.
 */
using UnityEngine;
using System.Collections;

public class Eff_UserTap : MonoBehaviour
{
    public ParticleSystem particleSystem1;
    public ParticleSystem particleSystem2;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                PoolManager.Pools["GAMEPLAY"].Despawn(gameObject.transform);
                // Breaking ends the coroutine so it never despawns the same object twice. A later
                // OnEnable starts a new one.
                break;
            }
        }
    }

    void OnSpawned()
    {
        particleSystem1.Play();
        particleSystem2.Play();
    }

    void OnDespawned()
    {
        particleSystem1.Stop();
        particleSystem2.Stop();
    }
}
