/*
 * Keeps a recycle type string; Recycle by default destroys the whole GameObject.
 */
using UnityEngine;

public class Base : BaseMB
{
    public string recycleType;

    public virtual void init(string recycleType)
    {
        this.recycleType = recycleType;
    }

    public virtual void Recycle()
    {
        Destroy(gameObject);
    }
}
