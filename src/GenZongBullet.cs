/*
 * Homing bullet steered by the Pathfinding library's Seeker and AIPath instead of straight
 * movement. `move` replaces Bullet's step and only requests a new path to the target every 0.5.
 * SetTarget starts the first path and schedules OnDie after 3 through setDelay. Without a target,
 * `move` searches for the nearest live enemy, and the base range check still runs every step.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class GenZongBullet : Bullet
{
    protected Seeker seeker;
    protected AIPath aiPath;

    protected Transform target;
    protected float moveTimeValue;
    protected float moveTimeDis = .5f;

    public void SetTarget(Transform target)
    {
        this.target = target;
        if (seeker == null)
        {
            seeker = GetComponent<Seeker>();
            aiPath = GetComponent<AIPath>();
        }

        seeker.StartPath(transform.position, target.position);
        setDelay(OnDie, 3);
    }

    public override void move()
    {
        // Returns right after searching, so pathing toward a newly found target starts on a later
        // step.
        if (target == null)
        {
            target = FindEnemy();
            return;
        }

        // `move` runs from FixedUpdate, where Time.deltaTime equals the fixed step, so with 0.02 a
        // path is requested every 25 steps. Pause stops the count; GameManager.timeScale does not
        // affect it.
        moveTimeValue += Time.deltaTime;
        if (moveTimeValue < moveTimeDis)
        {
            return;
        }

        moveTimeValue = 0;

        seeker.StartPath(transform.position, target.position);
    }

    public Transform FindEnemy()
    {
        var enemys = App.GameManager.arrBaseEnemy;
        Dictionary<float, Transform> distance = new Dictionary<float, Transform>();
        foreach (BaseEnemy body in enemys)
        {
            if (!body.isDie)
            {
                float d = Vector3.Distance(transform.position, body.transform.position);
                if (!distance.ContainsKey(d))
                {
                    distance.Add(d, body.transform);
                }
            }
        }


        // Enemies 999 or more away are never chosen, and the method returns null when none
        // qualify. When enemies are at exactly the same distance, the first one seen is kept.
        float s = 999;
        Transform targetTransform = null;
        foreach (var kvp in distance)
        {
            if (kvp.Key < s)
            {
                s = kvp.Key;
                targetTransform = kvp.Value;
            }
        }


        return targetTransform;
    }
}
