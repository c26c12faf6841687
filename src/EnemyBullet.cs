/*
 * Bullet fired by enemies. Its speed comes from the bulletFlyFoe config value, and its collisions
 * keep Bullet's bounce rules but switch the targets to brick walls, YING objects and the player.
 */
using UnityEngine;

public class EnemyBullet : Bullet
{
    public override void SetSpeed()
    {
        speed = MyJson.config.bullet[(int) fromAttr.FireType].bulletFlyFoe / 10f;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        string tag = collision.gameObject.tag;

        switch (tag)
        {
            // Bouncing follows Bullet's rules: reflect off the first contact, and die on a grazing
            // hit under 10 degrees or when no bounces remain.
            case TankTag.WALL:
            case TankTag.WEILAN:
                if (collisionsCount < canCollisionCount) //还能继续弹
                {
                    collisionsCount++;
                    ContactPoint contact = collision.contacts[0];
                    Vector3 reflectedVelocity = Vector3.Reflect(directionA, contact.normal);
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, reflectedVelocity);
                    transform.rotation = rotation;
                    if (Vector3.Angle(directionA, reflectedVelocity) < 10)
                    {
                        OnDie();
                    }
                    else
                    {
                        reflectedVelocity.y = 0;
                        directionA = reflectedVelocity;
                        //墙体反射特效
                        ZhuangQiangFanTan();
                    }
                }
                else
                {
                    OnDie();
                }

                break;
            case TankTag.YING:
            // YING-tagged objects are handled as brick walls, so they must carry a ZhuanQiang
            // component.
            case TankTag.ZHUANQIANG:
                bool isChuanJia = fromAttr.FireType == BulletEnum.chuanJia;
                collision.gameObject.GetComponent<ZhuanQiang>().beAttack(isChuanJia ? 999 : 1);
                if (!isChuanJia)
                {
                    OnDie();
                }

                break;
            case TankTag.PLAYER:
                AtkData playerData =
                    App.GameManager.GetDmg(1, fromAttr, App.GameManager.player.attr);
                collision.gameObject.GetComponent<Player>().BeAttack(playerData);
                if (fromAttr.FireType != BulletEnum.chuanJia)
                {
                    OnDie();
                }

                break;
            // Crates, enemies and any other tags are ignored, so the bullet flies on.
            default:
                break;
        }
    }
}
