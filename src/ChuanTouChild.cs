/*
 * Child bullet that skips collisions with one chosen object and otherwise behaves exactly as
 * Bullet.
 */
using UnityEngine;

public class ChuanTouChild:Bullet
{
    private GameObject ignoreObj;

    public void SetIgnoreObj(GameObject ignoreObj)
    {
        this.ignoreObj = ignoreObj;
    }
    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject == ignoreObj)
        {
            return;
        }
        base.OnCollisionEnter(collision);
    }
}
