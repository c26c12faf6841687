/*
 * Pickup item that `init` places at y 0.24. When the player enters its trigger, it plays the
 * pickup sound, passes its ToolEnum type to the player's GetTool and recycles itself.
 */
using UnityEngine;

public class DaoJu : Base
{
    [Tooltip("道具属性")] public ToolEnum type;
    private bool hasInit;

    public void init(Vector3 pos, string recycleType, ToolEnum type)
    {
        // base.init runs only on the first placement of this object.
        if (!hasInit)
        {
            base.init(recycleType);
            hasInit = true;
        }

        this.type = type;


        pos.y = 0.24f;
        transform.position = pos; //位置初始化
    }

    public void OnDie()
    {
        Recycle();
    }

    private void OnTriggerEnter(Collider other)
    {
        string tag = other.tag;
        switch (tag)
        {
            case TankTag.PLAYER:
                App.AudioManage.PlayEffect(EffectRes.chiDaoJu);
                App.GameManager.player.GetTool(type, recycleType, 1f, 10f);
                OnDie();
                break;
        }
    }
}
