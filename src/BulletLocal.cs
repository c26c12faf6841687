/*
 * Serializable set of eight integer counters, all starting at zero: four plain values, each with a
 * matching TuPo value.
 */
using System;

using UnityEngine;

[Serializable]
public class BulletLocal
{
    public int ATT;
    public int RNG;
    public int ISA;
    public int FuZhu;
    public int ATTTuPo;
    public int RNGTuPo;
    public int ISATuPo;
    public int FuZhuTuPo;

    public BulletLocal()
    {
        this.ATT = 0;
        this.RNG = 0;
        this.ISA = 0;
        this.FuZhu = 0;
        this.ATTTuPo = 0;
        this.RNGTuPo = 0;
        this.ISATuPo = 0;
        this.FuZhuTuPo = 0;
    }
}
