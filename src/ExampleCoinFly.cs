/*
 * Test component for CoinFly. Pressing F plays a burst with the coin prefab set in the Inspector,
 * and D plays one with the Resources default. Two public methods pulse either the target's parent
 * or the target itself. The last instance to wake becomes Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//描述：金币飞向目标位置
public class ExampleCoinFly : MonoBehaviour
{
    public static ExampleCoinFly Instance;
    [Header("预制体生成后的父物体")]
    public Transform PrefabFather;
    [Header("飞向的位置")]
    public Transform FlyTarget;
    [Header("金币的预制体")]
    public GameObject CoinPrefab;
    [Header("金币到达目标位置后的特效")]
    public GameObject EffectPrefab;
    [Header("金币到达目标位置后的声音")]
    public AudioClip AudioClip;
    private readonly Vector3 _Vec3Zero = Vector3.zero;
    private readonly Vector3 _Vec3One = Vector3.one;

    private void Awake()
    {
        Instance = this;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            //播放金币飞行
            CoinFly.CoinFlyFunc(PrefabFather, FlyTarget, false, CoinPrefab);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            // Passing null only loads jinbi1 when the shared stack is empty; otherwise D reuses
            // coins made by an F burst.
            CoinFly.CoinFlyFunc(PrefabFather, FlyTarget, false, null);
        }
    }

    public void KuangDong()
    {
        CoinFlyFunc(PrefabFather, FlyTarget, true, null);

    }
    public void TuBiaoDong()
    {
        CoinFlyFunc(PrefabFather, FlyTarget, false, null);
    }

    public void CoinFlyFunc(Transform prefabFather, Transform flyTarget, bool state, System.Action cb = null)
    {
        CoinFly.CoinFlyFunc(prefabFather, flyTarget, state, null);
    }
    private void ShowEffectByPos(Vector3 pos)
    {
        Transform effect = Instantiate(EffectPrefab, transform).transform;
        effect.localScale = _Vec3One;
        effect.localEulerAngles = _Vec3Zero;
        effect.position = pos;
        // Casting to Vector2 keeps the local x and y reached from pos and sets local z to zero.
        effect.localPosition = (Vector2)effect.localPosition;
        StartCoroutine(CD(1, () =>
        {
            //delete particle
            Destroy(effect.gameObject);
        }));
    }
    /// <summary>
    /// Waits cdTime seconds on this component, then runs cb if it isn't null.
    /// </summary>
    private IEnumerator CD(float cdTime, System.Action cb)
    {
        yield return new WaitForSeconds(cdTime);
        if (cb != null) cb();
    }
}
