/*
 * Runs a pooled debris effect whose child rigidbodies are the pieces. Awake snapshots each piece's
 * local position and scale, and InitExplosion, run on every OnEnable, puts them back and makes the
 * pieces kinematic. Each of the three Do methods frees and pushes the pieces its own way and
 * schedules ResetExplosion after 3.6 s, which removes the object from ExplosionManager and
 * recycles it. CancelCubeInvoke drops that pending call.
 */
using UnityEngine;
using DG.Tweening;
using QUADETRA.QUADETRAUtils;

public class ExplodeCube : MonoBehaviour
{
    private Rigidbody2D[] cubeBodies;
    private Vector3[] cubePositions;
    private Vector3[] cubeScales;

    void Awake()
    {
        cubeBodies = GetComponentsInChildren<Rigidbody2D>();
        // The snapshots keep cubeBodies' order, so InitExplosion restores piece i from index i.
        cubePositions = System.Array.ConvertAll(cubeBodies, cubeBody => cubeBody.transform.localPosition);
        cubeScales = System.Array.ConvertAll(cubeBodies, cubeBody => cubeBody.transform.localScale);
    }

    void OnEnable()
    {
        InitExplosion();
    }

    public void DoExplodeInitCube()
    {
        foreach (Rigidbody2D cubeBody in cubeBodies)
        {
            float scaleVal = Random.Range(0.1f, 0.4f);
            cubeBody.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
            cubeBody.isKinematic = false;
            cubeBody.GetComponent<SpriteRenderer>().color = Color.white;

            // Integer Random.Range excludes its top, so the sideways impulse is an even number
            // from -10 to 8, the upward one 5 to 9 and the torque -30 to 29.
            cubeBody.AddForce(new Vector2(Random.Range(-5, 5) * 2, Random.Range(5, 10)), ForceMode2D.Impulse);
            cubeBody.AddTorque(Random.Range(-30, 30));

            // The fade runs from 3 s to 3.5 s, ending just before the 3.6 s recycle.
            cubeBody.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 0.5f).SetDelay(3f);
        }
        Invoke("ResetExplosion", 3.6f);
    }

    public void DoExplodeWall(Color32 explosionColor)
    {
        foreach (Rigidbody2D cubeBody in cubeBodies)
        {
            float scaleVal = Random.Range(0.1f, 0.4f);
            cubeBody.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
            cubeBody.isKinematic = false;
            cubeBody.GetComponent<SpriteRenderer>().color = explosionColor;

            // Pieces scatter in all directions, with impulses from -5 to 4 on each axis, and keep
            // the tint without fading.
            cubeBody.AddForce(new Vector2(Random.Range(-5, 5), Random.Range(-5, 5)), ForceMode2D.Impulse);
            cubeBody.AddTorque(Random.Range(-30, 30));
        }
        Invoke("ResetExplosion", 3.6f);
    }

    public void DoExplodeCube(Color32 explosionColor, Quaternion explosionRotation)
    {
        transform.localRotation = explosionRotation;
        foreach (Rigidbody2D cubeBody in cubeBodies)
        {
            // Each piece shrinks to a random size no larger than its original scale.
            float scaleVal = Random.Range(0.1f, cubeBody.transform.localScale.x);
            // Integer gravity scale from 1 to 4; CubeFall also uses it to size the sideways push.
            cubeBody.gravityScale = Random.Range(1, 5);
            CubeFall(cubeBody, explosionColor, scaleVal);
        }
        Invoke("ResetExplosion", 3.6f);
    }

    private void CubeFall(Rigidbody2D body, Color32 explosionColor, float targetScale)
    {
        body.isKinematic = false;
        body.transform.DOScale(targetScale, 0.5f);
        body.GetComponent<SpriteRenderer>().color = explosionColor;
        // Torque is 30 to 90 in steps of 10, and the random sign below sets both spin and push
        // direction.
        int torque = Random.Range(3, 10) * 10;
        int minusTorque = Random.Range(0, 2);
        switch (minusTorque)
        {
            case 0:
                minusTorque = -1;
                break;
            case 1:
                minusTorque = 1;
                break;
        }
        body.AddTorque(torque * minusTorque);
        // Push = gravityScale/2 × sign × ballSpeed/4; with gravity 4, sign -1 and ballSpeed 12 it
        // is 2 × -1 × 3 = -6.
        body.AddForce(new Vector2(((body.gravityScale / 2) * minusTorque) * SingletonGO<BallManager>.Instance.ballSpeed / 4, 0), ForceMode2D.Impulse);
    }

    public void ResetExplosion()
    {
        SingletonGO<ExplosionManager>.Instance.RemoveCube(gameObject);
        gameObject.Recycle();
    }

    public void InitExplosion()
    {
        // Rotation, kinematic pieces and their places, speeds and sizes are restored on each
        // reuse because DoExplodeCube rotates the root and all explosions free, move and scale the
        // pieces; a fade or scale still pending from a cleared explosion is dropped.
        transform.localRotation = Quaternion.identity;
        for (int i = 0; i < cubeBodies.Length; i++)
        {
            Rigidbody2D cubeBody = cubeBodies[i];
            cubeBody.isKinematic = true;
            cubeBody.velocity = Vector2.zero;
            cubeBody.angularVelocity = 0f;
            cubeBody.transform.DOKill();
            cubeBody.GetComponent<SpriteRenderer>().DOKill();
            cubeBody.transform.localPosition = cubePositions[i];
            cubeBody.transform.localScale = cubeScales[i];
        }
    }

    public void CancelCubeInvoke()
    {
        CancelInvoke("ResetExplosion");
    }
}
