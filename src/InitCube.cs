/*
 * On each enable the cube hides, moves to a random spot with a spawned effect, grows over 0.5 s
 * after a 0.5 s wait, then falls under gravity with a small random spin. Hitting a layer-8
 * collider plays a sound and triggers an explosion. It then calls BallManager.ActivateInitBall at
 * its position and recycles the cube.
 */
using UnityEngine;
using DG.Tweening;
using QUADETRA.QUADETRAUtils;

public class InitCube : MonoBehaviour
{
    private Rigidbody2D cubeBody;

    void Awake()
    {
        cubeBody = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        cubeBody.gravityScale = 0;
        cubeBody.isKinematic = true;
        transform.localScale = Vector3.zero;
        // x is a whole number from -3 to 3 and y from 0 to 5, since integer Random.Range excludes
        // its top.
        transform.position = new Vector3(Random.Range(-3, 4), Random.Range(0, 6), 0f);
        GameObject cubeParticle = ObjectPool.instance.startupPools[63].prefab.Spawn(
             SingletonGO<GameManager>.Instance.transform, transform.position, Quaternion.identity);
        cubeParticle.GetComponent<Animator>().Play("PowerUpAnimation", -1, 0);
        Invoke("SpawnCube", 0.5f);
    }

    void SpawnCube()
    {
        transform.DOScale(1f, 0.5f).OnComplete(() =>
        {
            FallCube();
        });
    }

    void FallCube()
    {
        cubeBody.gravityScale = 1;
        cubeBody.isKinematic = false;
        // A roll of 0 becomes -1, so the torque is -5 or 5.
        int dir = Random.Range(0, 2);
        if (dir == 0)
            dir = -1;
        cubeBody.AddTorque(5 * dir, ForceMode2D.Force);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 8)
        {
            SingletonGO<SoundManager>.Instance.PlaySound(SingletonGO<SoundManager>.Instance.cubeHitWall, 1f);
            SingletonGO<ExplosionManager>.Instance.ExplodeInitCubeAtPosition(transform.position, transform.localRotation);
            SingletonGO<BallManager>.Instance.ActivateInitBall(transform.position);
            SingletonGO<BallManager>.Instance.RecycleInitCube();
        }
    }
}
