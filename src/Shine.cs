/*
 * Animates a shader's "_Progress" value from 1.4 down toward 0 over shineTime seconds, then
 * repeats three seconds later unless stop is set.
 */
using UnityEngine;
using System.Collections;

public class Shine : MonoBehaviour
{
    public static Shine instance;

    public float shineTime;
    public bool stop = false;
    public bool started = false;

    private float val;

    private void Awake()
    {
        instance = this;
    }

    public void StartShining()
    {
        StartCoroutine("StartShiningCoroutine");
        if (!started)
        {
            started = true;
        }
    }

    public void StopShining()
    {
        // Cancels only a pending delayed restart; a sweep already running finishes.
        CancelInvoke("StartShining");
    }

    IEnumerator StartShiningCoroutine()
    {
        float timePassed = 0f;
        while (timePassed < shineTime)
        {
            // Linear ramp, e.g. halfway through, timePassed = shineTime/2 gives 0.7.
            val = 1.4f - timePassed  / shineTime * 1.4f;
            renderer.material.SetFloat("_Progress", val);
            timePassed += Time.deltaTime;
            yield return null;
        }
        // -0.4 sits below the ramp's range, parking the effect between sweeps.
        renderer.material.SetFloat("_Progress", -0.4f);
        if (!stop)
        {
            Invoke("StartShining", 3f);
        }
    }
}
