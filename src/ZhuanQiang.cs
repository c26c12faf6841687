using UnityEngine;
using DG.Tweening;

/// <summary>
/// 障碍物转墙
/// </summary>
public class ZhuanQiang : Base {
    [Tooltip("降低障碍物高度直到临界平衡点")]
    public float initY = -1.8f;
    public float disdY = 0.4712f;

   

    public override void init(string recycleType) {
        base.init(recycleType);
        setY(this.transform.position.y, initY);
    }

    public virtual void beAttack(float atk) {
        var enemy = App.GameManager.enemyList;
        if(enemy.Count <= 0 ) {
            App.AudioManage.PlayEffect(EffectRes.zhuangZhuanQiangHighter, 0.5f);
            ChangeToZhuan();
            return;
        }
        App.AudioManage.PlayEffect(EffectRes.zhuangZhuanQiangZ, 0.5f);
        ChangeToTeiQiang();

    }

    public void ChangeToZhuan() {
        if(!gameObject.activeSelf)
            return;
        setY(transform.position.y, initY - disdY * Random.Range(-0.3f, 0f));


        if(_recycleType.Equals("ying")) {
            App.GameManager.ying.ChangeChildToZhuan();
        }
    }

    public void ChangeToTeiQiang() {
        if(!gameObject.activeSelf)
            return;
        setY(transform.position.y, initY + disdY * (Random.Range(0.52f, 0.8f)));

        if(_recycleType.Equals("ying")) {
            App.GameManager.ying.ChangeChildToTeiQiang();
        }

    }


    public override void dieEffect() {
        App.AudioManage.PlayEffect(EffectRes.zhuanQiangDie);
        //本身爆炸特效
        App.BaseScene.getPrefabByName(tankPrefabType.qiangDie, "Prefab/")
       .GetComponent<BaseBoomEffect>().init(this.transform.position, tankPrefabType.qiangDie, 5, null);
    }

    #region 转墙动画
    //从f到t
    public void ZhuanQiangAnction(float f, float t) {
        setY(f, t);
    }

    void setY(float f, float t, float timeDis = 0.3f) {
        var time1 = 0f;
        DOTween.To(() => time1, x => time1 = x, timeDis, timeDis).SetDelay(Random.Range(0, 0.1f)).OnUpdate(() => {
            transform.position = Vector3.Lerp(new Vector3(transform.position.x, f, transform.position.z), new Vector3(transform.position.x, t, transform.position.z), time1 / timeDis);
        }).OnComplete(() => {
            transform.position = new Vector3(transform.position.x, t, transform.position.z);
        }).SetEase(Ease.InOutBack);

    }


    #endregion

}
