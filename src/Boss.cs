/*
 * Boss enemy with its own volley patterns. The first Fire starts the stopAtkTimeVal timer, which
 * Update advances each frame. Once it passes stopAtkTime, atkTimeVal is cut by stopAtkCd and the
 * timer is cleared, so the next shot waits that much longer. Most patterns aim at the player's
 * current position, whatever targetP is given.
 */
using UnityEngine;
public class Boss : BaseEnemy
{
    [Tooltip("boss连续攻击后间歇时间")]
    public float stopAtkCd = 0.2f;
    [Tooltip("boss连续攻击最长时间")]
    public float stopAtkTime = 1;

    /// <summary>
    /// null means no burst is being timed.
    /// </summary>
    private float? stopAtkTimeVal;
    public override void init(string recycleType)
    {
        base.init(recycleType);
    }

    public override void Update()
    {
        base.Update();
        if (stopAtkTimeVal != null)
        {
            this.stopAtkTimeVal += Time.deltaTime;
            if (stopAtkTimeVal > stopAtkTime)
            {
                // Example: with stopAtkCd 0.2, the next shot needs 0.2 s more cooldown.
                atkTimeVal -= stopAtkCd;
                stopAtkTimeVal = null;
            }
        }


    }

    public override void Fire(Vector3 targetP, Transform target = null)
    {
        if (stopAtkTimeVal == null)
        {
            stopAtkTimeVal = 0;
        }
        // This finds and plays kaoPaoEffect, so it is set before the extra Play call below.
        this.KaiPaoAnction();
        kaoPaoEffect.Play();
        // Most branches aim at v; only sanDan and the final LookTarget use targetP.
        var v = App.GameManager.player.transform.position;
        switch (fireType)
        {
            case BulletEnum.puTong:
            case BulletEnum.gaoSu:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                var distance = (v - this.transform.position);
                // Seven bullets: straight on, and 15°, 30° and 45° either way.
                GeneratBullets(v, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, 0, 0) * distance);
                GeneratBullets(v, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, 15, 0) * distance);
                GeneratBullets(v, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, -15, 0) * distance);
                GeneratBullets(v, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, 30, 0) * distance);
                GeneratBullets(v, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, -30, 0) * distance);
                GeneratBullets(v, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, 45, 0) * distance);
                GeneratBullets(v, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, -45, 0) * distance);
                break;
            case BulletEnum.fanTan:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                GeneratBullets(v, tankPrefabType.enemyBullet, attr);
                break;
            case BulletEnum.chuanJia:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                var distanceCJ = (v - this.transform.position);
                GeneratBullets(v, tankPrefabType.enemyBulletCJ, attr, distanceCJ);
                GeneratBullets(v, tankPrefabType.enemyBulletCJ, attr, Quaternion.Euler(0, 10, 0) * distanceCJ);
                GeneratBullets(v, tankPrefabType.enemyBulletCJ, attr, Quaternion.Euler(0, -10, 0) * distanceCJ);
                break;
            case BulletEnum.diLei:
                App.AudioManage.PlayEffect(EffectRes.fireDaodan);
                GeneratDaoDan(v, tankPrefabType.enemyDiLei, attr);
                // The integer Random.Range excludes its maximum, so the angle is 0 to 359. Each
                // extra mine lands one unit from the player in that direction.
                var dir = Random.Range(0, 360);
                var v1 = v + (Quaternion.AngleAxis(dir, Vector3.up) * Vector3.right);
                GeneratDaoDan(v1, tankPrefabType.enemyDiLei, attr);
                var dir1 = Random.Range(0, 360);
                var v2 = v + (Quaternion.AngleAxis(dir1, Vector3.up) * Vector3.right);
                GeneratDaoDan(v2, tankPrefabType.enemyDiLei, attr);
                break;
            case BulletEnum.liuDan:
                {
                    App.AudioManage.PlayEffect(EffectRes.fireDaodan);
                    // A single roll sets isBig for all seven shells.
                    var isBig = Random.Range(0, 1f) > 0.90f;// 十分之一概率发射巨大爆炸弹
                    // This equals the player offset: normalized times its own length.
                    var distance1 = (v - this.transform.position).normalized * Vector3.Distance(this.transform.position, App.GameManager.player.transform.position);
                    GeneratDaoDan(this.transform.position + (Quaternion.Euler(0, 0, 0) * distance1), tankPrefabType.enemyDaoDan, attr, isBig);
                    GeneratDaoDan(this.transform.position + (Quaternion.Euler(0, 15, 0) * distance1), tankPrefabType.enemyDaoDan, attr, isBig);
                    GeneratDaoDan(this.transform.position + (Quaternion.Euler(0, -15, 0) * distance1), tankPrefabType.enemyDaoDan, attr, isBig);
                    GeneratDaoDan(this.transform.position + (Quaternion.Euler(0, 30, 0) * distance1), tankPrefabType.enemyDaoDan, attr, isBig);
                    GeneratDaoDan(this.transform.position + (Quaternion.Euler(0, -30, 0) * distance1), tankPrefabType.enemyDaoDan, attr, isBig);
                    GeneratDaoDan(this.transform.position + (Quaternion.Euler(0, 45, 0) * distance1), tankPrefabType.enemyDaoDan, attr, isBig);
                    GeneratDaoDan(this.transform.position + (Quaternion.Euler(0, -45, 0) * distance1), tankPrefabType.enemyDaoDan, attr, isBig);
                }

                break;
            case BulletEnum.sanDan:
                {
                    App.AudioManage.PlayEffect(EffectRes.fireBullt);
                    // Three waves: one bullet at once, ±15° after 0.15 s, then centre and ±30°
                    // 0.25 s later. The delays run on the scene, and isDie stops later waves once
                    // the boss is dead.
                    Vector3 sanDanDistance = targetP - this.transform.position;
                    GeneratBullets(targetP, tankPrefabType.enemyBullet, attr, sanDanDistance);
                    App.BaseScene.setDelay(() =>
                   {
                       if (!isDie)
                       {
                           GeneratBullets(targetP, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, 15, 0) * sanDanDistance);
                           GeneratBullets(targetP, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, -15, 0) * sanDanDistance);
                           App.BaseScene.setDelay(() =>
                          {
                              if (!isDie)
                              {
                                  GeneratBullets(targetP, tankPrefabType.enemyBullet, attr, sanDanDistance);
                                  GeneratBullets(targetP, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, 30, 0) * sanDanDistance);
                                  GeneratBullets(targetP, tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, -30, 0) * sanDanDistance);
                              }
                          }, 0.25f);
                       }
                   }, 0.15f);
                }
                break;
        }
        this.LookTarget(targetP, 999, 0);
    }

}
