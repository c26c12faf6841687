/*
 * A brick wall that occupies a grid cell, tracks its own hit points, swaps its texture as those
 * points drop and spawns a debris effect when hit or destroyed. init restores HP from the
 * inspector value and refreshes the texture. beAttack subtracts the damage, refreshes the texture,
 * then either runs the death path or plays the hit effect. While isTie is set by ChangeToTeiQiang,
 * every attack is ignored until ChangeToZhuan clears the flag. On death the object is deactivated
 * when its recycle type is "jidi" and otherwise handed back through Recycle.
 */
using UnityEngine;
public partial class ZhuanQiang : Base
//砖墙是占据格子的
{
    [Tooltip("HP")]
    public float hp = 1f;
    protected float _hp;
    /// <summary>
    /// Set on death and cleared by init and ChangeToTeiQiang; it keeps a wall that is already dying
    /// from taking further hits.
    /// </summary>
    protected bool isDie;
    /// <summary>
    /// While true, beAttack returns before touching HP, so the wall cannot be damaged.
    /// </summary>
    private bool isTie;

    /// <summary>
    /// 初始化 填充
    /// </summary>
    /// <param name="recycleType"></param>
    public override void init(string recycleType)
    {
        base.init(recycleType);
        _hp = hp;
        isDie = false;
        changImg();

        setY(this.transform.position.y, initY);
    }

    /// <summary>
    /// 被攻击
    /// </summary>
    /// <param name="atk"></param>
    public virtual void beAttack(float atk)
    {
        // Blocks a second onDie when several hits arrive on the same dead wall.
        if (isDie)
        {
            return;
        }
        var enemy = App.GameManager.arrBaseEnemy;
        if(enemy.Count <= 0 ) {
            App.AudioManage.PlayEffect(EffectRes.zhuangZhuanQiangHighter, 0.5f);
        } else {
            App.AudioManage.PlayEffect(EffectRes.zhuangZhuanQiangZ, 0.5f);
        }

        if (isTie)
        {
            return;
        }
        _hp -= atk;
        // The texture is updated before the death check, so a killing blow still shows the lowest
        // damage stage while the death effect plays.
        changImg();
        if (_hp <= 0 && !isDie)
        {
            onDie();
        }
        else
        {
            BeHit();//砸中
        }
    }

    /// <summary>
    /// 死亡 回收
    /// </summary>
    public virtual void onDie()
    {
        isDie = true;
        dieEffect();
        // A "jidi" wall is only hidden rather than recycled, which keeps the same object for
        // ChangeToTeiQiang to reactivate.
        if (recycleType == "jidi")
        {
            gameObject.SetActive(false);
        }
        else
        {
            Recycle();
        }
    }
    /// <summary>
    /// 被打掉一块
    /// </summary>
    public void BeHit()
    {
        App.BaseScene.getPrefabByName(tankPrefabType.zhuanKuaiBoom, "Prefab/").GetComponent<BaseBoomEffect>().init(new Vector3(transform.position.x, 0.47f, transform.position.z), tankPrefabType.zhuanKuaiBoom, 1f, null);
    }
    /// <summary>
    /// 砖墙死亡
    /// </summary>
    public virtual void dieEffect()
    {
        App.AudioManage.PlayEffect(EffectRes.zhuanQiangDie);
        App.BaseScene.getPrefabByName(tankPrefabType.zhuanKuaiBoom, "Prefab/").GetComponent<BaseBoomEffect>().init(new Vector3(transform.position.x, 0.47f, transform.position.z), tankPrefabType.zhuanKuaiBoom, 1f, null);

        //本身爆炸特效
        App.BaseScene.getPrefabByName(tankPrefabType.qiangDie, "Prefab/")
       .GetComponent<BaseBoomEffect>().init(this.transform.position, tankPrefabType.qiangDie, 5, null);
    }
    /// <summary>
    /// 换砖墙的材质
    /// </summary>
    public virtual void changImg()
    {
        // Only walls recycled as hongzhuan have damage stages; every other type keeps its
        // material.
        if (recycleType != tankPrefabType.hongzhuan)
        {
            return;
        }
        string level = "qiang/qiang";
        // The float is matched exactly, so only whole values 0 to 4 pick their own stage. Any
        // other value, such as 2.5 or 5, falls to the default and loads qiang4.
        switch (_hp)
        {
            case 4:
                level += 4;
                break;
            case 3:
                level += 3;
                break;
            case 2:
                level += 2;
                break;
            case 1:
            case 0:
                level += 1;
                break;
            default:
                level += 4;
                break;
        }
        // Reading .material gives this renderer its own material instance, so the change does not
        // affect other walls.
        GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>(level);
    }
    /// <summary>
    /// 重塑成铁墙
    /// </summary>
    public void ChangeToTeiQiang()
    {
        isDie = false;
        // Restores full HP and revives the object, but the texture is left at whatever stage it
        // last showed.
        _hp = hp;
        isTie = true;
        gameObject.SetActive(true);
        setY(transform.position.y, initY + disdY * (Random.Range(0.52f, 0.8f)));

        if(recycleType.Equals("ying")) {
            App.GameManager.ying.ChangeChildToTeiQiang();
        }

    }
    /// <summary>
    /// 重塑成砖墙
    /// </summary>
    public void ChangeToZhuan()
    {
        isTie = false;
        if(!gameObject.activeSelf)
            return;
        setY(transform.position.y, initY - disdY * Random.Range(-0.3f, 0f));


        if(recycleType.Equals("ying")) {
            App.GameManager.ying.ChangeChildToZhuan();
        }
    }
}
