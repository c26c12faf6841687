/*
 * When this object dies, it runs the base death handling and then spawns one item picked at random
 * from the five configured prefab types, at its own position, under the scene root.
 */
using System;

using UnityEngine;

public class BaoXiang : ZhuanQiang
{
    public readonly string[] daoJuConfig =
   {
      tankPrefabType.dunPai, tankPrefabType.aiXin,
      tankPrefabType.diaoBao,
      tankPrefabType.sanDan,
      tankPrefabType.gongSu,
   };

    public override void onDie()
    {
        base.onDie();
        CreatorSuiJiDaoJu();
    }

    public void CreatorSuiJiDaoJu()
    {
        // Random.Range with int arguments excludes the upper bound, so with five entries the index
        // is 0 to 4.
        int i2 = UnityEngine.Random.Range(0, this.daoJuConfig.Length);
        CreateDaoJu(daoJuConfig[i2]);
    }

    public void CreateDaoJu(string type)
    {
        ToolEnum toolEnum = ToolEnum.Other;
        // Only this exact type string gives the item the ISA tool kind; every other type is passed
        // as Other.
        if (type == "daoJu/gongSu")
        {
            toolEnum = ToolEnum.ISA;
        }

        GameObject gameObject = App.BaseScene.getPrefabByName(type);
        gameObject.GetComponent<DaoJu>().init(this.transform.position, type, toolEnum);
        gameObject.transform.SetParent(App.BaseScene.transform, false);
    }
}
