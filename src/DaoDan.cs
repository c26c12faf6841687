/*
 * Lobbed shell fired by the player. `init` sets position, scale and mine mode from the fire type,
 * then Launch gives the Rigidbody a velocity whose arc comes down near the target under gravity.
 * Trigger contacts decide the outcome per tag, while a diLei shell settles on the ground and waits
 * up to liveTime. `onDie` plays the sound and effect, recycles the object and applies a 0.5-radius
 * area hit, guarded by isDie. OnPause and OnContinue save and restore the Rigidbody's velocity and
 * gravity, and are meant to be called as a pair.
 */
using System;
using UnityEngine;

public class DaoDan : Base
{
    [Range(20, 75)] public float LaunchAngle = 20;
    [Tooltip("地雷停留时间")] public float liveTime = 5;
    private bool hasInit;
    private Vector3 toPos;
    protected Rigidbody rigid;
    protected bool isDiLei;

    private float liveTimeVal;
    protected bool isDie; //是否死亡

    protected TankAttr fromAttr;

    private Vector3 initScale;
    private bool isBig;

    public void init(Vector3 pos, Vector3 toPos, TankAttr fromAttr, string type, bool isBig = false)
    {
        // On the first launch only, reparents the shell under the scene root and caches the
        // Rigidbody and the prefab's scale. isBig doubles from that scale, and later launches
        // reset to it.
        if (!hasInit)
        {
            hasInit = true;
            transform.parent = App.BaseScene.transform;
            rigid = transform.GetComponent<Rigidbody>();
            initScale = transform.localScale;
            base.init(recycleType);
        }

        this.fromAttr = fromAttr;

        this.isBig = isBig;
        if (isBig)
        {
            transform.localScale = initScale * 2;
        }
        else
        {
            transform.localScale = initScale;
        }

        isDie = false;

        this.toPos = toPos;
        transform.position = pos;
        isDiLei = false;
        rigid.useGravity = true;
        recycleType = type;

        // Only diLei changes behaviour: it resets the mine timer and turns on mine mode. liuDan
        // and every other type fly and burst on their first qualifying contact.
        switch (fromAttr.FireType)
        {
            case BulletEnum.diLei:
                liveTimeVal = 0;
                isDiLei = true;

                break;
            case BulletEnum.liuDan:

                break;
            default:
                break;
        }


        Launch();
    }

    private void Update()
    {
        // The mine timer counts from launch, including flight time. If nothing triggers the mine,
        // it ends after liveTime seconds (5 by default).
        if (isDiLei)
        {
            liveTimeVal += Time.deltaTime;
            if (liveTimeVal > liveTime)
            {
                onDie();
            }
        }

        rigid.velocity = rigid.velocity;
        // Points the shell along its velocity so it noses over through the arc. This is skipped at
        // zero velocity, such as a mine at rest.
        if (rigid.velocity != Vector3.zero)
        {
            transform.forward = rigid.velocity;
        }
    }


    public void onDie()
    {
        if (isDie)
        {
            return;
        }

        isDie = true;

        App.AudioManage.PlayEffect(EffectRes.daoDanBoom);
        //爆炸特效
        dieEffect();

        Recycle();
        
        Bomb(transform.position, .5F);
    }

    public void dieEffect()
    {
        if (isBig)
        {
            // Big shells scale the explosion instance by 3 and restore its scale in the callback
            // passed to init.
            GameObject xiaoBOOM = App.BaseScene.getPrefabByName(tankPrefabType.xiaoBOOM, "Prefab/");
            Vector3 initScale = xiaoBOOM.transform.localScale;
            xiaoBOOM.transform.localScale = initScale * 3;
            // Effects are placed at ground level (y 0) beneath the shell.
            xiaoBOOM.GetComponent<BaseBoomEffect>().init(new Vector3(transform.position.x, 0, transform.position.z),
                tankPrefabType.xiaoBOOM,
                2f,
                () => { xiaoBOOM.transform.localScale = initScale; });
        }
        else
        {
            App.BaseScene.getPrefabByName(tankPrefabType.xiaoBOOM, "Prefab/").GetComponent<BaseBoomEffect>().init(
                new Vector3(transform.position.x, 0, transform.position.z),
                tankPrefabType.xiaoBOOM,
                2f, null);
        }
    }

    public void renDiLei()
    {
        App.BaseScene.getPrefabByName(tankPrefabType.rendilei, "Prefab/").GetComponent<BaseBoomEffect>().init(
            new Vector3(transform.position.x, 0, transform.position.z),
            tankPrefabType.rendilei, 1f, null);
    }

    private void Launch()
    {
        Vector3 startP = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 target = new Vector3(toPos.x, 0, toPos.z);
        transform.LookAt(target);

        // Aims at 90% of the flat distance, so the shell comes down short of the target.
        float distance1 = Vector3.Distance(startP, target) * .9f;

        //保险起见，再把速度的y轴分量确定一下
        float g = Physics.gravity.y; //获取重力加速度g
        float tanAngle = Mathf.Tan(LaunchAngle * Mathf.Deg2Rad); //计算角度的正切值
        float initialHeight = 0f; //初始Y坐标
        // Flat-ground range formula solved for forward speed, taking the start height as 0.
        // Example: g = -9.81, distance1 = 9 and a 45 degree angle give v0 = sqrt(-9.81*81 /
        // (2*(0-9))) ≈ 6.64 and v1 ≈ 6.64, for a range of 2*6.64*6.64/9.81 ≈ 9. Both g and the
        // denominator are negative, which keeps the root real.
        float v0 = Mathf.Sqrt((g * distance1 * distance1) / (2 * (initialHeight - distance1 * tanAngle))); //计算初速度的Z分量v0
        float v1 = tanAngle * v0; //计算初速度的垂直方向分量v1
        Vector3 startPs = new Vector3(0, v1, v0);
        // TransformDirection turns the local (0, v1, v0) into world space through the LookAt
        // above, so the arc heads toward the target.
        Vector3 sp = transform.TransformDirection(startPs);
        rigid.velocity = sp;
    }


    protected virtual void OnTriggerEnter(Collider other)
    {
        string tag = other.tag;
        switch (tag)
        {
            case TankTag.WEILAN:
                onDie();
                break;
            case TankTag.PLAN:
                // Ordinary shells burst on touching the ground. A mine instead stops, turns face
                // down, sits at y 0, plays its particle and spawns the rendilei effect, then waits
                // until triggered or timed out.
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
            case TankTag.BAOXIANG:
                // Crates are ignored, and the shell flies on.
                break;
            case TankTag.ZHUANQIANG:
                other.gameObject.GetComponent<ZhuanQiang>().beAttack(1);
                onDie();
                break;
            case TankTag.ENEMY:
                int dmg = 1;
                BaseEnemy enemy = other.gameObject.GetComponent<BaseEnemy>();
                // Mine or not, every branch here deals 1 base damage through GetDmg and ends the
                // shell.
                if (isDiLei)
                {
                    if (!rigid.useGravity) //只有地雷会开启rigidbody.usegravity
                    {
                        AtkData enemyDataD = App.GameManager.GetDmg(dmg, fromAttr, enemy.attr);
                        enemy.BeAttack(enemyDataD);
                        onDie();
                    }
                    else
                    {
                        AtkData enemyDataD = App.GameManager.GetDmg(dmg, fromAttr, enemy.attr);
                        enemy.BeAttack(enemyDataD);
                        onDie();
                    }
                }
                else
                {
                    //不是地雷直接爆炸
                    AtkData enemyData = App.GameManager.GetDmg(dmg, fromAttr, enemy.attr);
                    enemy.BeAttack(enemyData);
                    onDie();
                }

                break;
            case TankTag.ENEMY_BULLET:
                // Hitting an enemy missile or bullet ends both. Unlike in Bullet, piercing enemy
                // bullets are not spared.
                if (other.gameObject.GetComponent<DaoDan>() != null)
                {
                    other.gameObject.GetComponent<DaoDan>().onDie();
                }

                if (other.gameObject.GetComponent<Bullet>() != null)
                {
                    other.gameObject.GetComponent<Bullet>().OnDie();
                }

                onDie();
                break;
            default:
                break;
        }
    }

    //爆炸处理  这一段代码不知道什么意思 反正就是爆炸范围
    public virtual void Bomb(Vector3 point, float boomRang)
    {
        Collider[] hit_colliders =
            Physics.OverlapSphere(point, boomRang);

        // Every enemy and brick-wall collider inside the sphere is hit, once per collider.
        for (int i = 0; i < hit_colliders.Length; i++)
        {
            BaseEnemy enemy = hit_colliders[i].GetComponent<BaseEnemy>();
            if (enemy != null)
            {
                AtkData enemyData = App.GameManager.GetDmg(1, fromAttr, enemy.attr);
                enemy.BeAttack(enemyData);
            }

            if (hit_colliders[i].GetComponent<ZhuanQiang>() != null)
            {
                hit_colliders[i].GetComponent<ZhuanQiang>().beAttack(1);
            }
        }
    }

    private Vector3 v;
    private bool useGravity;

    /// <summary>
    /// Saves and then zeroes velocity and gravity. A second OnPause before OnContinue would
    /// overwrite the saved values with the zeroed state.
    /// </summary>
    public void OnPause()
    {
        v = rigid.velocity;
        useGravity = rigid.useGravity;
        rigid.velocity = Vector3.zero;
        rigid.useGravity = false;
    }

    public void OnContinue()
    {
        rigid.velocity = v;
        rigid.useGravity = useGravity;
    }
    
}
