/*
 * Base component whose setDelay starts a coroutine on itself that waits delayTime seconds, then
 * invokes callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//最基本的脚本和函数
public class BaseMB : MonoBehaviour
{
    //协程逻辑
    public Coroutine setDelay(System.Action callback, float delayTime)
    {
        return StartCoroutine(setDelayIE(callback, delayTime));
    }
    private IEnumerator setDelayIE(System.Action callback, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        callback.Invoke();
    }
}
