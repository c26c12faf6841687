/*
 * Delayed area blast. `Init` schedules Bomb one second later at the given point with radius 1.
 * Bomb damages every BaseEnemy it finds using the player's fuZhuAtt and hits ZhuanQiang objects
 * not tagged YING for 2.
 */
using UnityEngine;

public class DaZhaoChildOne : MonoBehaviour
{
    public void Init(Vector3 boomPos)
    {
        App.BaseScene.setDelay(() => { Bomb(boomPos, 1); }, 1f);
    }

    //爆炸处理  这一段代码不知道什么意思 反正就是爆炸范围
    public void Bomb(Vector3 point, float boomRang)
    {
        Collider[] hit_colliders =
            Physics.OverlapSphere(point, boomRang);


        // Works per collider, so an object with several colliders inside the sphere is hit once
        // for each.
        for (int i = 0; i < hit_colliders.Length; i++)
        {
            BaseBody baseBase = hit_colliders[i].GetComponent<BaseEnemy>();

            if (baseBase != null)
            {
                AtkData atkData = new AtkData(App.GameManager.player.fuZhuAtt, XueTiaoEnum.diaoXue);
                baseBase.BeAttack(atkData);
            }

            if (hit_colliders[i].GetComponent<ZhuanQiang>() != null && hit_colliders[i].tag != TankTag.YING)
                hit_colliders[i].GetComponent<ZhuanQiang>().beAttack(2);
        }
    }
}
