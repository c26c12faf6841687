/*
 * Shared base for tank bodies, plus a pooled explosion effect. init first calls InitAttr, which
 * subclasses override to build attr. It then copies hp and fireType from attr, records the rest
 * position of pao and spawns a pooled health bar. BeAttack lowers hp, updates the bar, shows
 * floating text and calls OnDie once hp reaches zero. CheckFire allows a shot only when the
 * cooldown in atkTimeVal has run, the target is in range and no wall is in the way; Fire then
 * picks projectiles by fireType and plays the KaiPaoAnction recoil. BaseBoomEffect plays its
 * particles at a point and returns itself to the pool after a delay.
 */
using DG.Tweening;
using UnityEngine;

public class BaseBody : Base
{

    [Tooltip("坦克buff管理")]
    public TankBuff tankBuff;
    [Tooltip("当前血量")]
    public float hp = 10;
    [Tooltip("属性表")]
    public TankAttr attr;
    /// <summary>
    /// Copied from attr.FireType in init; Fire and CheckWall switch on this copy, but Fire's recoil
    /// check reads attr.FireType.
    /// </summary>
    protected BulletEnum fireType;
    [Tooltip("炮管跳转角度")]
    public float maxRotation = 10;
    [Tooltip("炮管旋转速度系数")]
    public float smooth;
    /// <summary>
    /// 回血间隔
    /// </summary>
    [Tooltip("回血间隔")]
    [HideInInspector]
    private readonly float RHPCD = 5;
    private float RHPV;

    [HideInInspector]
    public bool isDie;
    [HideInInspector]
    public bool isHid;

    //手动赋值
    public Transform pao;
    public Transform paoModdle;
    public Transform shenModdle;
    public Transform firePos;
    protected ParticleSystem kaoPaoEffect;
    protected Material caoDiMaterial;

    /// <summary>
    /// Seconds since the last shot; subclasses add frame time to it, and a successful CheckFire
    /// resets it to 0.
    /// </summary>
    protected float atkTimeVal;
    protected GameObject bloodStrip;

    public override void init(string recycleType)
    {
        base.init(recycleType);
        // Must run before the next line, because hp is read from the attr that InitAttr builds.
        InitAttr();
        hp = attr.HP;
        isDie = false;
        fireType = attr.FireType;
        this.recycleType = recycleType;
        // Rest position that KaiPaoAnction resets pao to, so it must be captured before any shot.
        paoInitPos = pao.localPosition;
        // 加血条
        AddBloodStrip();
    }

    public virtual void InitAttr()
    {
    }

    /// <summary>
    /// 添加血条
    /// </summary>
    protected void AddBloodStrip()
    {
        this.bloodStrip = App.BaseScene.getPrefabByName(tankPrefabType.bloodStrip, "Prefab/");
        bloodStrip.transform.SetParent(App.BaseScene.UIXueTiaoParent, false);
        // The bar's maximum is truncated to int, and a "boss" recycleType gets the doubled bar.
        bloodStrip.GetComponent<bloodStrip>().InitHp((int)hp, recycleType == "boss");
        SetBloodPos();
    }

    protected void SetBloodPos()
    {
        // Only places the bar once; callers must repeat this every frame for the bar to follow the
        // body, as BaseEnemy.Update does.
        bloodStrip.transform.position = App.GameManager.GetWordToUIP(this.transform.position);
    }

    /// <summary>
    /// distance is the travel vector handed to the bullet. It defaults to the path from the body's
    /// centre to toP, even though the bullet starts at firePos. Callers pass a rotated vector to
    /// make spreads, and in that case toP is not used.
    /// </summary>
    public GameObject GeneratBullets(Vector3 toP, string type, TankAttr attr, Vector3? distance = null)
    {
        if (distance == null)
        {
            distance = toP - this.transform.position;
        }
        var obj = App.BaseScene.getPrefabByName(type, "Prefab/");
        obj.GetComponent<Bullet>().init(distance.Value, firePos.position, attr, type);
        return obj;
    }
    /// <summary>
    /// Unlike GeneratBullets, this passes a target point rather than a direction, plus the isBig
    /// flag.
    /// </summary>
    public void GeneratDaoDan(Vector3 toP, string type, TankAttr attr, bool isBig = false)
    {
        var obj = App.BaseScene.getPrefabByName(type, "Prefab/");
        obj.GetComponent<DaoDan>().init(firePos.position, toP, attr, type, isBig);
    }

    /// <summary>
    /// Hits are dropped while everything is cleared or the game is paused. hp can go below zero:
    /// with hp 3 and atk 5, hp becomes -2, the text shows -5 and OnDie runs, but bloodStrip.SetHp
    /// ignores the negative value.
    /// </summary>
    public virtual void BeAttack(AtkData atkdata)
    {
        if (App.GameManager.isAllClear)
        {
            return;
        }
        if (App.GameManager.isPause)
        {
            return;

        }
        hp -= atkdata.atk;
        bloodStrip.GetComponent<bloodStrip>().SetHp((int)hp);
        ShowTiaoText(atkdata.type, -atkdata.atk);
        // The isDie test keeps later hits on a dying body from running OnDie again.
        if (hp <= 0 && !isDie)
        {
            OnDie();
        }
    }

    public  virtual void OnDie()
    {

        // The effect is spawned before isDie is set and before the bar and body are recycled.
        DieEffect();
        isDie = true;
        this.bloodStrip.GetComponent<bloodStrip>().Recycle();
        Recycle();
       

    }
    public virtual void DieEffect()
    {

        var obj = App.BaseScene.getPrefabByName(tankPrefabType.tankDie, "Prefab/");
        // The two PathCell renderers of the death effect take the texture of the mesh under pao.
        var mat = pao.GetComponentInChildren<MeshRenderer>().sharedMaterial.mainTexture;
        obj.transform.Find("ps1/PathCell1").GetComponent<Renderer>().material.mainTexture = mat;
        obj.transform.Find("ps1/PathCell2").GetComponent<Renderer>().material.mainTexture = mat;
        // Placed at ground height y = 0 and returned to the pool after 3 seconds.
        obj.GetComponent<BaseBoomEffect>().init(new Vector3(transform.position.x, 0, transform.position.z), tankPrefabType.tankDie, 3);
    }

    public virtual bool CheckWall(Vector3 fromP, Vector3 targetP, string tag = "wall")
    {
        // For these two types the check always passes, whatever lies between the points.
        if (fireType == BulletEnum.diLei || fireType == BulletEnum.liuDan)
        {
            //地雷无路障碍，总是true
            //榴弹可抛射，总是true
            return true;
        }
        ////只判断水平面。。直接忽略y轴就完事了
        fromP.y = 0.1f;
        // Both points are flattened to one height, so the ray runs level.
        targetP.y = 0.1f;
        bool r = true;
        float dis = Vector3.Distance(fromP, targetP);
        Vector3 dir = (targetP - fromP);
        // RaycastAll has no length limit, so the distance test below drops walls beyond the
        // target. Example: from (0,0,0) to (10,0,0), a wall hit at x = 12 is ignored, while one at
        // x = 4 returns false.
        var hits = Physics.RaycastAll(fromP, dir);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.tag == tag && Vector3.Distance(fromP, hits[i].point) < dis)
            {
                r = false;
                break;
            }
        }
        return r;
    }

    public virtual void LookTarget(Vector3 targetP, float maxRotation, float smooth)
    {

        // Direction is measured from the body's centre, not from paoModdle, and is kept
        // horizontal.
        Vector3 dir = targetP - this.transform.position;
        dir.y = 0;
        if (Vector3.Angle(paoModdle.forward, dir) > maxRotation)
        {

            // With smooth 0 the Slerp factor is 0 and the barrel does not turn.
            paoModdle.forward = Vector3.Slerp(paoModdle.forward, dir, Time.deltaTime * smooth).normalized;
        }
        else
        {
            paoModdle.forward = dir;
        }
    }

    /// <summary>
    /// Hidden BaseBody targets are never fired at.
    /// </summary>
    public bool CheckFire(Transform target)
    {
        if (target.GetComponent<BaseBody>() && target.GetComponent<BaseBody>().isHid)
        {
            return false;
        }
        Vector3 targetP = target.position;
        // Shot interval in seconds: ISA 2 gives 0.5 s. ISA 0 gives infinity, so no shot fires.
        float time = 1 / attr.ISA;
        if (atkTimeVal > time && Vector3.Distance(targetP, this.transform.position) < attr.RNG
            && this.CheckWall(this.transform.position, targetP))
        {
            this.Fire(targetP);
            atkTimeVal = 0;
            return true;
        }
        return false;
    }
    public virtual void Fire(Vector3 targetP, Transform target = null)
    {
        // jiGuan skips the recoil here and plays it when its charge finishes, further down.
        if (attr.FireType != BulletEnum.jiGuan)
        {
            this.KaiPaoAnction();
        }
        // Chooses between player and enemy prefabs in every branch below.
        bool isPlayer = GetComponent<Player>();
        switch (fireType)
        {
            case BulletEnum.puTong:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                GeneratBullets(targetP, isPlayer ? tankPrefabType.bullet : tankPrefabType.enemyBullet, attr);
                break;
            case BulletEnum.gaoSu:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                GeneratBullets(targetP, isPlayer ? tankPrefabType.bullet : tankPrefabType.enemyBullet, attr);
                break;
            case BulletEnum.fanTan:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                GeneratBullets(targetP, isPlayer ? tankPrefabType.bullet : tankPrefabType.enemyBullet, attr);
                break;
            case BulletEnum.chuanJia:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                GeneratBullets(targetP, isPlayer ? tankPrefabType.bulletCJ : tankPrefabType.enemyBulletCJ, attr);
                break;
            case BulletEnum.genZong:
                App.AudioManage.PlayEffect(EffectRes.fireBullt);
                // The homing bullet gets the target argument exactly as it was passed to Fire.
                GeneratBullets(targetP, isPlayer ? tankPrefabType.genZong : tankPrefabType.enemyBulletCJ, attr).GetComponent<GenZongBullet>().SetTarget(target);
                break;
            case BulletEnum.diLei:
                App.AudioManage.PlayEffect(EffectRes.fireDaodan);
                GeneratDaoDan(targetP, isPlayer ? tankPrefabType.diLei : tankPrefabType.enemyDiLei, attr);
                break;
            case BulletEnum.liuDan:
                App.AudioManage.PlayEffect(EffectRes.fireDaodan);
                GeneratDaoDan(targetP, isPlayer ? tankPrefabType.daoDan : tankPrefabType.enemyDaoDan, attr);
                break;
            case BulletEnum.sanDan:
                {
                    App.AudioManage.PlayEffect(EffectRes.fireBullt);
                    Vector3 distance = targetP - this.transform.position;
                    GeneratBullets(targetP, isPlayer ? tankPrefabType.bullet : tankPrefabType.enemyBullet, attr, distance);
                    // sanDan fires three bullets: straight ahead and turned 10° either way about
                    // the Y axis.
                    GeneratBullets(targetP, isPlayer ? tankPrefabType.bullet : tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, 10, 0) * distance);
                    GeneratBullets(targetP, isPlayer ? tankPrefabType.bullet : tankPrefabType.enemyBullet, attr, Quaternion.Euler(0, -10, 0) * distance);
                }
                break;
            case BulletEnum.jiGuan:
                // Only the player gets a jiGuan shot; enemies with this type spawn nothing here.
                if (isPlayer)
                {

                    // The target argument is replaced by Player.fireTarget.
                    target = GetComponent<Player>().fireTarget;
                    var go = App.BaseScene.getPrefabByName(tankPrefabType.LineRenderer, "Prefab/");
                    DrawLines lineCom = go.GetComponent<DrawLines>();
                    lineCom.init(tankPrefabType.LineRenderer);
                    float time1 = 0.5f;
                    float toColor = 0;
                    var toP = Vector3.zero;
                    // A 0.5 s tween raises toColor from 0 to 1. Each update raycasts toward the
                    // target, redraws the line up to the hit and keeps that hit point in toP. On
                    // completion the line is recycled, the recoil plays and the shot goes to the
                    // last toP, which stays Vector3.zero if nothing was hit.
                    DOTween.To(() => toColor, (x) => toColor = x, 1, time1).OnUpdate(() =>
                   {
                       if (target == null) return;
                       var  dir = target.position - this.transform.position;
                       // Only layers 8, 10 and 11 are hit: 256 + 1024 + 2048 = 3328.
                       int layerMask = ((1 << 8) | (1 << 10) | (1 << 11));// 按位运算
                       if (Physics.Raycast(new Ray(firePos.position, dir), out var hit, 100, layerMask))
                       {
                           lineCom.DrawConnectingLines(firePos.position, hit.point, toColor);
                           toP = hit.point;
                       }

                   }).OnComplete(() =>
                   {
                       lineCom.Recycle(); this.KaiPaoAnction(); GeneratBullets(toP, tankPrefabType.jiGuang, attr);

                   });
                }

                break;
            case BulletEnum.chuanTou:
                // As with jiGuan, only the player fires chuanTou.
                if (isPlayer)
                {
                    App.AudioManage.PlayEffect(EffectRes.fireDaodan);
                    GeneratBullets(targetP, tankPrefabType.chuanTou, attr);
                }

                break;
        }
        // Any angle is at most 180°, below 999, so the barrel snaps onto the target.
        this.LookTarget(targetP, 999, 0);
    }

    /// <summary>
    /// Runs only while hp is under max. It uses unscaled Time.deltaTime, and every RHPCD seconds
    /// adds RHP, capped at HP. Example: HP 10, hp 8 and RHP 3 give hp 10 after 5 s, while the text
    /// shows 3.
    /// </summary>
    public void CheckRHP()
    {
        if (hp >= attr.HP) return;
        RHPV += Time.deltaTime;
        if (RHPV >= RHPCD && attr.RHP > 0)
        {
            hp = Mathf.Min(attr.HP, hp + attr.RHP);
            RHPV = 0;
            ShowTiaoText(XueTiaoEnum.huiXue, attr.RHP);
            bloodStrip.GetComponent<bloodStrip>().SetHp(hp);
        }
    }

    public void ShowTiaoText(XueTiaoEnum type, float count)//飘血
    {
        GameObject obj = App.BaseScene.getPrefabByName(tankPrefabType.tiaoText, "Prefab/");
        obj.GetComponent<TiaoText>().init(type, count);
        Vector3 pos = App.GameManager.GetWordToUIP(transform.position);
        obj.transform.position = pos;
        float runTIme = 0;
        // For 0.5 s the text is moved each update to follow the body; Unity's == null on a
        // destroyed component stops the following.
        DOTween.To(() => runTIme, (x) => runTIme = x, 1, 0.5f).OnUpdate(() =>
        {
            if (this == null) return;
            Vector3 uiPos = App.GameManager.GetWordToUIP(transform.position);
            obj.transform.position = uiPos;
        });

    }

    public void Hid()
    {
        // While this is set, CheckFire on other bodies skips this one.
        isHid = true;
    }
    public void Show()
    {
        isHid = false;
    }

    /// <summary>
    /// Empty hooks for subclasses to react to buff data being removed or gained.
    /// </summary>
    public virtual void OnRemoveTool(BuffData data)
    {

    }
    public virtual void OnGetTool(BuffData data)
    {

    }



    // 沾枪管动画
    private Vector3 paoInitPos;
    public virtual void KaiPaoAnction()
    {
        // The ParticleSystem is looked up on first use and then cached.
        if (null == kaoPaoEffect)
        {
            kaoPaoEffect = pao.GetComponentInChildren<ParticleSystem>();
        }
        {
            kaoPaoEffect.Play();

            // Stopping running tweens and resetting to the rest position keeps quick repeat shots
            // from making pao drift.
            pao.DOKill();
            pao.localPosition = paoInitPos;
            // Moves pao back 0.2 units over 0.2 s, forward again over 0.2 s, then snaps it to the
            // rest position.
            pao.DOBlendableLocalMoveBy(-Vector3.forward * 0.2f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {

                pao.DOBlendableLocalMoveBy(Vector3.forward * 0.2f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    pao.localPosition = paoInitPos;
                });
            });
        }
    }
}

public class BaseBoomEffect : BaseMB
{

    /// <summary>
    /// Set on the first init so that pooled reuse skips the one-time setup.
    /// </summary>
    private bool hasInit;
    private ParticleSystem baoZha;
    private string key;

    /// <summary>
    /// Only the first call sets the parent, caches the particles and stores key; later calls keep
    /// the first recycling key. After time seconds, cb runs and then onDie runs.
    /// </summary>
    public void init(Vector3 pos, string recycling, float time = 1f,System.Action cb = null)
    {
        if (!hasInit)
        {
            hasInit = true;
            transform.parent = App.BaseScene.transform;
            baoZha = GetComponentInChildren<ParticleSystem>();
            key = recycling;
        }
        transform.position = pos;
        baoZha.Play();
        setDelay(() =>
        {
            cb?.Invoke();
            onDie(); }, time);
    }

    public void onDie()
    {
        // Returns the object to the pool under key, then stops any pending coroutines.
        recycling();
        this.StopAllCoroutines();
    }

    public virtual void recycling()
    {
        App.BaseScene.pushPrefabByName(key, this.gameObject, "Prefab/");
    }

}
