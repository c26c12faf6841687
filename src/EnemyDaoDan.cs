/*
 * Enemy-fired shell that reuses DaoDan's launch, mine and death logic, with the targets switched
 * to the player. Contact with the player, brick walls or fences ends it, and so does the ground
 * unless it is a mine. YING objects take a hit of 1 while the shell flies on. Its area blast only
 * hits ZhuanQiang objects not tagged YING, so the blast never damages the player.
 */
using UnityEngine;

/// <summary>
/// 远程电脑手上的导弹
/// </summary>
public class EnemyDaoDan : DaoDan
{
    protected override void OnTriggerEnter(Collider other)
    {
        string tag = other.tag;
        switch (tag)
        {
            case TankTag.ZHUANQIANG:
                other.gameObject.GetComponent<ZhuanQiang>().beAttack(1);
                onDie();
                break;
            case TankTag.PLAN:
                if (!isDiLei) //不是地雷直接爆炸
                {
                    onDie();
                    return;
                }

                rigid.velocity = Vector3.zero;
                rigid.useGravity = false;
                transform.forward = Vector3.down;
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                transform.Find("dilei1/Particl3").GetComponent<ParticleSystem>().Play();
                renDiLei();
                break;
            case TankTag.PLAYER:
                // Every branch deals 1 base damage to the player through GetDmg and ends the
                // shell.
                if (isDiLei)
                {
                    if (!rigid.useGravity) //只有地雷会开启rigidbody.usegravity
                    {
                        AtkData playerData =
                            App.GameManager.GetDmg(1, fromAttr, App.GameManager.player.attr);
                        App.GameManager.player.BeAttack(playerData);
                        onDie();
                    }
                    else
                    {
                        AtkData playerData =
                            App.GameManager.GetDmg(1, fromAttr, App.GameManager.player.attr);
                        App.GameManager.player.BeAttack(playerData);
                        onDie();
                    }
                }
                else
                {
                    AtkData playerData =
                        App.GameManager.GetDmg(1, fromAttr, App.GameManager.player.attr);
                    App.GameManager.player.BeAttack(playerData);
                    onDie();
                }

                break;
            case TankTag.WEILAN:
                onDie();
                break;
            case TankTag.YING:
                // There is no onDie here, so the shell keeps its course after hitting a YING
                // object.
                other.gameObject.GetComponent<Ying>().beAttack(1);
                
                break;
            default:
                break;
        }
    }

    //爆炸处理  这一段代码不知道什么意思 反正就是爆炸范围
    public override void Bomb(Vector3 point, float boomRang)
    {
        Collider[] hit_colliders =
            Physics.OverlapSphere(point, boomRang);

        for (int i = 0; i < hit_colliders.Length; i++)
        {
            // Skips YING-tagged colliders even when they have a ZhuanQiang component, and damages
            // nothing else.
            if (hit_colliders[i].GetComponent<ZhuanQiang>() != null && hit_colliders[i].tag != TankTag.YING)
                hit_colliders[i].GetComponent<ZhuanQiang>().beAttack(1);
        }
    }
}
