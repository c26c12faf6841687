/*
 * Splitting bullet. When it dies it spawns five chuanTouChild bullets fanned at 0, ±20 and ±40
 * degrees around its last velocity. Each child is told to ignore the object the parent last
 * collided with.
 */
using UnityEngine;

public class ChuanTou : Bullet
{
    private GameObject firstPeng;

    public override void OnDie()
    {
        base.OnDie();

        GeneratBullets(tankPrefabType.chuanTouChild, fromAttr, directionA);
        GeneratBullets(tankPrefabType.chuanTouChild, fromAttr, Quaternion.Euler(0, 20, 0) * directionA);
        GeneratBullets(tankPrefabType.chuanTouChild, fromAttr, Quaternion.Euler(0, -20, 0) * directionA);
        GeneratBullets(tankPrefabType.chuanTouChild, fromAttr, Quaternion.Euler(0, 40, 0) * directionA);
        GeneratBullets(tankPrefabType.chuanTouChild, fromAttr, Quaternion.Euler(0, -40, 0) * directionA);
    }

    public GameObject GeneratBullets(string type, TankAttr attr, Vector3 distance)
    {
        GameObject bullet = App.BaseScene.getPrefabByName(type);

        bullet.GetComponent<ChuanTouChild>().SetIgnoreObj(firstPeng);

        // Children get a copy of the attributes set to puTong with SPD 1, so in their own init
        // they take the normal config speed and have no bounces.
        TankAttr copyAttr = attr.Copy();
        copyAttr.SPD = 1f;
        copyAttr.FireType = BulletEnum.puTong;

        bullet.GetComponent<Bullet>().init(distance, transform.position, copyAttr, type);
        return bullet;
    }


    protected override void OnCollisionEnter(Collision collision)
    {
        // Recorded before the base handling, because the base may call OnDie, and the children
        // spawned there need this object to ignore.
        firstPeng = collision.gameObject;
        base.OnCollisionEnter(collision);
    }
}
