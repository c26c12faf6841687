/*
 * Plays a burst of ten coins that pop in around a parent, drop, fly to a target and make the
 * target pulse when each arrives. CoinFlyFunc builds one DOTween sequence per coin. Each coin's
 * last callback hides the coin and pushes it onto a static stack, and later calls take coins from
 * that stack before instantiating new ones. Every caller shares the stack, so a coin may be reused
 * under a different parent or from a different prefab than the one passed in.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

//描述：播放金币飞向目标位置
public class CoinFly : MonoBehaviour
{
    #region 基础参数
    private static readonly Vector3 _Vec3Zero = Vector3.zero;
    private static readonly Vector3 _Vec3One = Vector3.one;
    private static Stack<GameObject> _CoinGoStack = new Stack<GameObject>();
    private static readonly Vector3 _CoinScale = new Vector3(80, 80, 80);
    private static readonly int _CoinCount = 10;
    private static readonly string _CoinPrefabPath = "jinbi1";
    private static readonly int _CoinMoveDownY = -20;
    private static readonly float _CoinImgShake = 0.8f;
    private static readonly float _CoinFrameShake = 0.8f;
    private static readonly float _CoinImgShakeTime = 0.15f;
    private static readonly float _CoinFrameShakeTime = 0.15f;
    #endregion

    /// <summary>
    /// When state is true the pulse goes to flyTarget's parent, otherwise to flyTarget itself; cb
    /// runs once, when the coin with index 9 lands.
    /// </summary>
    public static void CoinFlyFunc(Transform prefabFather, Transform flyTarget, bool state, GameObject coinPrefab = null, System.Action cb = null)
    {
        //cb      回调函数

        for (int i = 0; i < _CoinCount; i++)
        {
            var coinIndex = i; Transform trans = null;
            // Coins destroyed with their parent (at a scene change) are dropped from the stack.
            while (_CoinGoStack.Count > 0 && _CoinGoStack.Peek() == null) _CoinGoStack.Pop();
            if (_CoinGoStack.Count > 0)
            {
                trans = _CoinGoStack.Pop().transform;
            }
            else
            {
                //预设生成，金币的预制体 金币预制体
                if (coinPrefab == null) trans = (Instantiate(Resources.Load(_CoinPrefabPath)) as GameObject).transform;
                else trans = Instantiate(coinPrefab).transform;
            }
            if (trans == null)
            {
                Debug.LogError("Coin Prefabs Miss!!!");
            }
            ParticleSystemRenderer image = trans.GetChild(0).GetComponent<ParticleSystemRenderer>();
            // A reused coin may still own tweens from an earlier burst; killing them stops old
            // moves from fighting the new sequence.
            trans.DOKill();

            //预制体生成后的父物体
            trans.SetParent(prefabFather, false);
            trans.localScale = _Vec3Zero;
            // Random.Range with ints excludes the maximum, so x and y fall in -100..99 around the
            // parent.
            trans.localPosition = _Vec3Zero + new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), -50);

            image.material.DOFade(0, "_TintColor", 0);
            trans.gameObject.SetActive(true);

            //金币被操作的顺序
            Sequence mySequence = DOTween.Sequence();
            // Delays grow with the index: coin 3 waits 0.06 s before fading in and 0.65 s before
            // dropping, so the coins leave one after another.
            mySequence.Append(image.material.DOFade(1, "_TintColor", 0.3f).SetDelay(0.02f * coinIndex));
            mySequence.Join(trans.DOScale(_CoinScale, 0.3f));
            mySequence.Append(trans.DOLocalMoveY(_CoinMoveDownY, 0.3f).SetDelay(0.5f + 0.05f * coinIndex));
            mySequence.Append(trans.DOMove(flyTarget.position, 0.3f));
            mySequence.AppendCallback(() =>
            {
                trans.gameObject.SetActive(false);
                _CoinGoStack.Push(trans.gameObject);

                if (state)
                {
                    // Killing the tween and resetting the scale to 1 before each pulse stops the
                    // hits from several coins stacking shrinks below 0.8.
                    flyTarget.parent.DOKill();

                    flyTarget.parent.localScale = _Vec3One;
                    flyTarget.parent.DOScale(_CoinFrameShake, _CoinFrameShakeTime).OnComplete(() =>
                    {
                        flyTarget.parent.DOScale(1, _CoinFrameShakeTime);
                    });
                }
                else
                {
                    flyTarget.DOKill();

                    flyTarget.localScale = _Vec3One;
                    flyTarget.DOScale(_CoinImgShake, _CoinImgShakeTime).OnComplete(() =>
                    {
                        flyTarget.DOScale(1, _CoinImgShakeTime);
                    });
                }
                if (coinIndex == _CoinCount - 1)
                {
                    if (cb != null) cb();
                }
            });
        }
    }
}
