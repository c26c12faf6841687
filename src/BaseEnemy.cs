/*
 * Enemy tank that reads its settings from config by tankId, the part of the recycle path after the
 * first "/". init registers it with GameManager and raises the enemy counts; InitAttr scales its
 * stats by the current level. Each frame, Update keeps the health bar in place, regenerates,
 * counts down the cooldown and tries to shoot the player, falling back to ying. Aiming follows the
 * player when the player is in view, otherwise ying.
 */
using UnityEngine;
public class BaseEnemy : BaseBody
{
    public string tankId = "";

    /// <summary>
    /// Like init, but does not touch the enemy counters or lisKongTouTypeConfig.
    /// </summary>
    public void InitKongTou(string recycleType)
    {
        // For "a/b" this gives "b"; with no "/", IndexOf returns -1 and the whole string is kept.
        tankId = recycleType.Substring(recycleType.IndexOf("/") + 1);
        base.init(recycleType);
        App.GameManager.arrBaseEnemy.Add(this);
    }
    public override void init(string recycleType)
    {
        // Must run before base.init, because InitAttr looks up config by tankId.
        tankId = recycleType.Substring(recycleType.IndexOf("/") + 1);
        base.init(recycleType);
        App.GameManager.arrBaseEnemy.Add(this);
        App.GameManager.enemyCount++;
        App.GameManager.enemyCountInMap++;
        App.GameManager.lisKongTouTypeConfig.Add(recycleType);
    }
    public override void InitAttr()
    {
        var config = MyJson.config.tankFoe[tankId];
        // Example: levelGrow 0.1 at currentLevel 5 gives 1.5.
        float growLevel = config.levelGrow * App.GameManager.currentLevel + 1;
        attr = new TankAttr(config.HP, config.DEF, config.ATT, config.SPD,
      config.CRT, config.CMDG, config.ISA, config.RNG, config.CDSP, config.RHP, (BulletEnum)config.bullet, growLevel);
        tankBuff = new TankBuff(this);
    }
    public override void OnDie()
    {
        // Does nothing if already dead or if the player is dead, so the body is not recycled in
        // those cases.
        if (isDie) return;
        if (App.GameManager.player.isDie) return;
        base.OnDie();
        App.GameManager.OnEnemyDie(MyJson.config.tankFoe[tankId].JBDF);
        App.AudioManage.PlayEffect(EffectRes.enemyDie);
        App.AudioManage.TapMIDIUM();
    }


    public void OnCollisionEnter(Collision collision)
    {

        string tag = collision.gameObject.tag;
        switch (tag)
        {
            case "wall":
                break;
            case "enemy":
                break;
            case "weiLan":
                break;
            case "zhuanQiang":
                break;
        }
    }


    public override void BeAttack(AtkData atk)
    {
        base.BeAttack(atk);
    }

    /// <summary>
    /// The bar is placed before the pause check, so it follows the body even while paused. The
    /// cooldown uses timeScale, but regeneration in CheckRHP uses raw time.
    /// </summary>
    public virtual void Update()
    {
        if (isDie) return;
        if (App.GameManager.player == null) return;
        this.SetBloodPos();
        if (App.GameManager.isPause) return;
        this.CheckRHP();
        atkTimeVal += Time.deltaTime * App.GameManager.timeScale;
        var targetP = App.GameManager.player.transform.position;

        // The shot at ying is tried only when no shot at the player went out this frame.
        if (!CheckFire(App.GameManager.player.transform))
        {
            if (App.GameManager.ying != null)
            {
                this.CheckFireHome(App.GameManager.ying.transform);
            }
        }
        if (CheckLook(App.GameManager.player.transform))
        {
            LookTarget(targetP, maxRotation, smooth);
        }
        else if (App.GameManager.ying != null)
        {
            LookTarget(App.GameManager.ying.transform.position, maxRotation, smooth);
        }
    }

    /// <summary>
    /// Same gate as CheckFire, without the hidden-target test.
    /// </summary>
    public bool CheckFireHome(Transform target)
    {

        Vector3 targetP = target.position;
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

    /// <summary>
    /// Range and wall test only, without a cooldown, deciding where the barrel points.
    /// </summary>
    public bool CheckLook(Transform target)
    {
        Vector3 targetP = target.position;
        if (Vector3.Distance(targetP, this.transform.position) < attr.RNG
            && this.CheckWall(this.transform.position, targetP))
        {
            return true;
        }
        return false;
    }
}
