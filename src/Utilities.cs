using System.Collections;
using UnityEngine;

public static class Utilities
{
    /// <summary>
    /// Coroutine that moves t to a random point within amount of centre every interval seconds,
    /// keeping its z, until it is stopped.
    /// </summary>
    public static IEnumerator Wiggle(Transform t, Vector2 centre, float amount, float interval)
    {
        while (true)
        {
            // The square root spreads the points evenly over the disc.
            float angle = Random.Range(0f, Mathf.PI * 2f);
            float distance = amount * Mathf.Sqrt(Random.value);
            t.localPosition = new Vector3(centre.x + Mathf.Cos(angle) * distance, centre.y + Mathf.Sin(angle) * distance, t.localPosition.z);
            yield return new WaitForSeconds(interval);
        }
    }
}
