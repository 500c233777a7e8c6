/*
 * Animates one coin: it spins about its up axis every frame and, once started through
 * SpraedAndConsume or SpreadOnly, flies outward under a vertical push that turns downward.
 * SpraedAndConsume keeps the collider off during the scatter, then stops it and homes the coin
 * onto the RocketPlayer with the collider back on. SpreadOnly scatters for three seconds and then
 * hands the object to GameObjectPool.Destroy. The size argument scales the coin, its scatter speed
 * and the consume scatter time.
 */
using UnityEngine;
using System;
using System.Collections;

public class CoinEffect : MonoBehaviour
{
    public GameObject body;
    public RocketPlayer player;
    Collider collider;

    float size = 1;

    int direction = 1;
    int rotSpeed;

    void Awake()
    {
        player = FindObjectOfType<RocketPlayer>();
        collider = GetComponent<Collider>();
    }

    void OnEnable()
    {
        // Range(0, 2) yields 0 or 1; mapping 0 to -1 makes the spin go either way with equal odds.
        direction = UnityEngine.Random.Range(0, 2);

        if (direction == 0)
        {
            direction = -1;
        }

        // A spin of 580 to 719 degrees per second. The same value also gives an initial twist, so
        // each enabled coin starts at its own angle.
        rotSpeed = UnityEngine.Random.Range(580, 720);
        transform.Rotate(Vector3.up, rotSpeed);
    }

    public void SpraedAndConsume(float size = 1)
    {
        this.size = size;
        transform.localScale = Vector3.one * size;
        Func<IEnumerator> consumeFunc = SpreadConsumeAnimationCoroutine;
        // A coroutine started by name can be stopped by the same name, as the scatter is below.
        StartCoroutine(consumeFunc.Method.Name);
    }

    public void SpreadOnly(float size = 1)
    {
        this.size = size;
        transform.localScale = Vector3.one * size;
        Func<IEnumerator> spreadFunc = SpreadOnlyAnimationCoroutine;
        StartCoroutine(spreadFunc.Method.Name);
    }

    void Update()
    {
        transform.Rotate(Vector3.up, direction * rotSpeed * GameUtility.deltaTime);
    }

    IEnumerator SpreadConsumeAnimationCoroutine()
    {
        Func<IEnumerator> gravityFunc = GravityMoveCoroutine;
        Func<IEnumerator> followFunc = PlayerFollowCoroutine;

        collider.enabled = false;

        StartCoroutine(gravityFunc.Method.Name);

        float time = UnityEngine.Random.Range(0.9f, 1.5f);

        // The scatter lasts 0.9 to 1.5 seconds times size; at size 0.5 that is 0.45 to 0.75
        // seconds.
        yield return new WaitForSeconds(time * size);

        // The collider is on only while homing, so the coin takes part in no collisions
        // mid-scatter.
        collider.enabled = true;

        StopCoroutine(gravityFunc.Method.Name);
        StartCoroutine(followFunc.Method.Name);
    }

    IEnumerator SpreadOnlyAnimationCoroutine()
    {
        Func<IEnumerator> gravityFunc = GravityMoveCoroutine;

        collider.enabled = false;

        StartCoroutine(gravityFunc.Method.Name);

        yield return new WaitForSeconds(3);

        StopCoroutine(gravityFunc.Method.Name);

        GameObjectPool.Destroy(this.gameObject);
    }

    IEnumerator GravityMoveCoroutine()
    {
        if (player == null)
        {
            yield break;
        }

        float originSpeed = 1000;
        float speed = originSpeed * size;
        // At size 1 the starting speed falls between 500 and 1000.
        speed = UnityEngine.Random.Range(speed * 0.5f, speed);

        Vector3 velocity = Vector3.zero;
        Vector3 direction = Vector3.zero;
        direction.x = UnityEngine.Random.Range(-1f, 1f);
        direction.y = UnityEngine.Random.Range(-1f, 1f);
        direction.z = UnityEngine.Random.Range(-1f, 1f);

        // Adding 1.5 times the player's unit velocity biases the random direction toward where the
        // player is heading.
        direction += player.velocity.normalized * 1.5f;
        direction = direction.normalized;

        Vector3 gravity = new Vector3(0, 400f, 0);

        while (true)
        {
            // velocity is rebuilt each frame from the decaying speed and the current push, not
            // accumulated.
            velocity = direction * speed;
            velocity += gravity;

            // The push starts at 400 upward and loses 1000 per second, so it turns downward after
            // 0.4 seconds; speed shrinks by half its own value per second.
            gravity += Vector3.down * GameUtility.deltaTime * originSpeed;
            speed -= speed * 0.5f * GameUtility.deltaTime;

            transform.localPosition += velocity * GameUtility.deltaTime;

            yield return null;
        }
    }

    IEnumerator PlayerFollowCoroutine()
    {
        // As in the scatter, with no player there is nothing to home in on.
        if (player == null)
        {
            yield break;
        }

        Vector3 dir = Vector3.zero;
        float speed = 1300;

        while (true)
        {
            dir = player.transform.position - transform.position;
            dir = dir.normalized;

            transform.localPosition += dir * GameUtility.deltaTime * speed;
            // Speed starts at 1300 and grows by 1000 per second, so it is 2300 after one second,
            // and the coin is re-aimed at the player every frame. The loop ends only when the
            // coroutine is stopped or the object is deactivated.
            speed += GameUtility.deltaTime * 1000;

            yield return null;
        }
    }
}
