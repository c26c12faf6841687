/*
 * Drives a player-fired projectile. `init` sets its spawn point, heading and speed from the
 * shooter's TankAttr and fire type. FixedUpdate then steps it along directionA and ends it once it
 * is farther from its spawn point than the shooter's RNG. OnCollisionEnter decides per tag whether
 * it bounces, deals damage or dies. OnDie plays the hit effect and recycles the object, and the
 * isDie flag makes that happen once per launch. `init` must run before the first FixedUpdate,
 * because `move` and CheckOutRang read fromAttr.
 */
using UnityEngine;

public class Bullet : Base
{
    /// <summary>
    /// Velocity per physics step: the normalized heading times speed, with y forced to 0. `move`
    /// adds it each step, and a wall bounce replaces it with its reflection.
    /// </summary>
    [HideInInspector] public Vector3 directionA;

    [Tooltip("移动速度")]
    public float speed = 0.5f; //移动速度

    /// <summary>
    /// Guards the one-time setup in `init`, so the component lookups, reparenting and base.init run
    /// only on the first launch of this object.
    /// </summary>
    protected bool hasInit; //是否初始化

    protected TrailRenderer tuoWei; //拖尾

    protected Vector3 initScale;

    protected Vector3 fromPos; //发射位置
    /// <summary>
    /// Counts bounces used so far. `init` resets it, and it is compared against canCollisionCount,
    /// which `init` sets to 3 for fanTan, 1 for genZong and 0 otherwise.
    /// </summary>
    protected int collisionsCount; //碰撞次数

    [HideInInspector] [Tooltip("可碰撞次数")]
    public int canCollisionCount; //可碰撞次数

    protected bool isDie; //是否死亡

    protected ParticleSystem ziDanEffect;
    [HideInInspector] protected TankAttr fromAttr;

    /// <summary>
    /// 初始化子弹
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="direction"></param>
    public virtual void init(Vector3 direction, Vector3 pos, TankAttr fromAttr, string recycleType)
    {
        // Only the first call finds the trail and effect children, moves the object under the
        // scene root and records its scale. The children must exist at these paths, or
        // GetComponent is called on a null Find result and throws.
        if (!hasInit)
        {
            hasInit = true;
            tuoWei = transform.Find("tuowei/Trail").GetComponent<TrailRenderer>();
            transform.parent = App.BaseScene.transform;
            initScale = transform.localScale;

            ziDanEffect = transform.Find("zidan2-2").GetComponent<ParticleSystem>();
            base.init(recycleType);
        }

        this.fromAttr = fromAttr;

        isDie = false;

        direction.y = 0; //方向锁定


        // Flight happens on a fixed plane at y 0.2. fromPos keeps this spawn point for the range
        // check.
        pos.y = 0.2f;
        fromPos = transform.position = pos; //位置初始化



        transform.localRotation = Quaternion.LookRotation(direction); //方向初始化


        // Clearing the trail stops a reused object from drawing a streak from where it last
        // stopped to the new spawn point.
        tuoWei.Clear(); //拖尾清理

        collisionsCount = 0; //碰撞清理

        canCollisionCount = 0;

        // SetSpeed must come after fromAttr is assigned and before the switch. It resets speed
        // from config, so the multipliers below apply once per launch and do not compound on
        // reuse. Example: bulletFly 10 gives speed 1; gaoSu makes it 2 and chuanJia makes it 0.5.
        SetSpeed();
        ziDanEffect.Stop(); //默认停止


        switch (fromAttr.FireType)
        {
            case BulletEnum.gaoSu:
                speed *= 2;
                break;
            case BulletEnum.fanTan:
                canCollisionCount = 3;
                break;
            case BulletEnum.chuanJia: //穿甲 速度变慢
                speed *= 0.5f;
                ziDanEffect.Play();
                break;
            case BulletEnum.genZong:
                canCollisionCount = 1;
                break;
            case BulletEnum.sanDan:
                ziDanEffect.Play();
                break;
            default:
                break;
        }

        // The passed direction's length is discarded here, so callers may pass a vector of any
        // non-zero length.
        directionA = direction.normalized * speed;
    }

    public virtual void SetSpeed()
    {
        // Reads the config row indexed by the fire type's integer value and divides by 10, so the
        // enum order must match the order of the config array.
        speed = MyJson.config.bullet[(int) fromAttr.FireType].bulletFly / 10f;
    }

    /// <summary>
    /// 子弹移动方式
    /// </summary>
    public virtual void move()
    {
        // Piercing shots speed up by 2% per physics step, compounding. After 50 steps the velocity
        // is about 2.7 times its launch value (1.02^50).
        if (fromAttr.FireType == BulletEnum.chuanJia)
        {
            directionA *= 1.02f;
        }

        // With Unity's default fixedDeltaTime of 0.02 the factor 0.02*50 is 1, so at timeScale 1
        // the bullet moves exactly directionA per step.
        transform.position = transform.position + directionA * Time.fixedDeltaTime * 50f * App.GameManager.timeScale;
    }

    /// <summary>
    /// 处理发射距离
    /// </summary>
    protected void CheckOutRang()
    {
        // Distance is measured in a straight line from the spawn point, so a bouncing bullet may
        // travel a path longer than RNG before this triggers.
        if (Vector3.Distance(fromPos, transform.position) > fromAttr.RNG)
        {
            OnDie();
        }
    }

    private void FixedUpdate()
    {
        // While paused, neither movement nor the range check runs, so bullets hold their position.
        if (App.GameManager.isPause)
        {
            return;
        }

        move();
        CheckOutRang();
    }

    /// <summary>
    /// 转弹厂反弹特效
    /// </summary>
    public void ZhuangQiangFanTan()
    {
        // Takes a huoXing effect instance by name and starts it at the bullet's current position.
        GameObject huoXing = App.BaseScene.getPrefabByName(tankPrefabType.huoXing);
        huoXing.GetComponent<BaseBoomEffect>().init(transform.position, tankPrefabType.huoXing, 1);
    }

    public void dieEffect()
    {
        string prefab;
        // Piercing shots get their own impact effect; every other fire type uses bulletPeng.
        switch (fromAttr.FireType)
        {
            case BulletEnum.chuanJia:
                prefab = tankPrefabType.penetrateBoom;
                break;
            default:
                prefab = tankPrefabType.bulletPeng;
                break;
        }

        GameObject bullBomm = App.BaseScene.getPrefabByName(prefab);
        bullBomm.GetComponent<BaseBoomEffect>().init(transform.position, prefab, 1);
    }

    /// <summary>
    /// 子弹消亡
    /// </summary>
    public virtual void OnDie()
    {
        // A collision and the range check can both call OnDie, and piercing shots hit several
        // things. This flag keeps the effect and Recycle to one run until `init` clears it.
        if (isDie)
        {
            return;
        }

        isDie = true;

        //爆炸特效
        dieEffect();

        Recycle();
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        string tag = collision.gameObject.tag;
        switch (tag)
        {
            case TankTag.WALL:
            case TankTag.WEILAN:
                // Bounces only while bounces remain; otherwise any wall or fence contact ends the
                // bullet.
                if (collisionsCount < canCollisionCount) //还能继续弹
                {
                    collisionsCount++;
                    ContactPoint contact = collision.contacts[0];
                    // Reflect mirrors the velocity about the first contact normal. For example,
                    // heading (1,0,0) into a wall with normal (-1,0,0) becomes (-1,0,0).
                    Vector3 reflectedVelocity = Vector3.Reflect(directionA, contact.normal);
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, reflectedVelocity);
                    transform.rotation = rotation;
                    // A reflection within 10 degrees of the incoming direction means a grazing hit
                    // nearly parallel to the wall, and that kills the bullet. The rotation above
                    // has already been applied in either case.
                    if (Vector3.Angle(directionA, reflectedVelocity) < 10)
                    {
                        OnDie();
                    }
                    else
                    {
                        // y is cleared to keep flight on the plane. The length is kept, because
                        // Reflect preserves magnitude.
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
            case TankTag.BAOXIANG:
                // Crates take a hit of 1, and piercing shots keep flying through them.
                collision.gameObject.GetComponent<BaoXiang>().beAttack(1);
                if (fromAttr.FireType != BulletEnum.chuanJia)
                {
                    OnDie();
                }

                break;
            case TankTag.ZHUANQIANG:
                bool isChuanJia = fromAttr.FireType == BulletEnum.chuanJia;
                // Piercing shots pass 999 to the brick wall and survive; all other shots pass 1
                // and die.
                collision.gameObject.GetComponent<ZhuanQiang>().beAttack(isChuanJia ? 999 : 1);
                if (!isChuanJia)
                {
                    OnDie();
                }

                break;
            case TankTag.ENEMY:
                BaseEnemy enemy = collision.gameObject.GetComponent<BaseEnemy>();
                // The game manager works out damage from a base of 1, the shooter's attributes and
                // the enemy's attributes.
                AtkData enemyData = App.GameManager.GetDmg(1, fromAttr, enemy.attr);
                enemy.BeAttack(enemyData);
                if (fromAttr.FireType != BulletEnum.chuanJia)
                {
                    OnDie();
                }

                break;
            case TankTag.ENEMY_BULLET:
                if (collision.gameObject.GetComponent<DaoDan>() != null)
                {
                    collision.gameObject.GetComponent<DaoDan>().onDie();
                }

                // An enemy bullet is ended unless it is piercing, and this bullet likewise dies
                // unless it is piercing, so two piercing shots pass through each other.
                if ((collision.gameObject.GetComponent<Bullet>() != null) &&
                    collision.gameObject.GetComponent<Bullet>().fromAttr.FireType != BulletEnum.chuanJia)
                {
                    collision.gameObject.GetComponent<Bullet>().OnDie();
                }

                if (fromAttr.FireType != BulletEnum.chuanJia)
                {
                    OnDie();
                }

                break;
            default:
                break;
        }
    }
}
