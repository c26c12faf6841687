/*
 * Holds a tank's combat numbers as floats, plus its firing type. The constructors either zero the
 * numbers, set them directly, or scale HP, DEF, ATT and RHP by a ratio. GetPlayerAttr sums two
 * sets field by field into a new one. AddShiGuan adds a ShiGuanData's bonus maps onto this
 * instance, and GetAttrByToolEnum reads one value back by its ToolEnum key. Copy gives an
 * independent instance, which TankBuff keeps as its fixed baseline.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TankAttr
{
    //生命值、防御力、伤害、攻击速度、移动速度、攻击范围、CD减速、血量回复值
    public float HP;

    public float DEF;
    public float ATT;
    public float SPD;
    public float CRT;//暴击
    public float CDMG;//暴击上涨值
    public float ISA;
    public float RNG;
    public float CDSP;
    public float RHP;
    public BulletEnum FireType;

    /// <summary>
    /// FireType is the only field not assigned here, so it keeps the enum's default value.
    /// </summary>
    public TankAttr()
    {
        this.HP = 0;
        this.DEF = 0;
        this.ATT = 0;
        this.SPD = 0;
        this.ISA = 0;
        this.RNG = 0;
        this.CDSP = 0;
        this.RHP = 0;
        this.CRT = 0;
        this.CDMG = 0;
    }

    public TankAttr(float HP, float DEF, float ATT, float SPD, float CRT, float CDMG, float ISA, float RNG, float CDSP, float RHP, BulletEnum FireType)
    {
        this.HP = HP;
        this.DEF = DEF;
        this.ATT = ATT;
        this.SPD = SPD;
        this.FireType = FireType;
        this.ISA = ISA;
        this.RNG = RNG;
        this.CDSP = CDSP;
        this.RHP = RHP;
        this.CRT = CRT;
        this.CDMG = CDMG;
    }

    /// <summary>
    /// Only HP, DEF, ATT and RHP are multiplied by rat; SPD, CRT, CDMG, ISA, RNG and CDSP keep
    /// their given values. With HP 100 and rat 1.5, HP becomes 150, while SPD 5 stays 5.
    /// </summary>
    public TankAttr(float HP, float DEF, float ATT, float SPD, float CRT, float CDMG, float ISA, float RNG, float CDSP, float RHP, BulletEnum FireType, float rat)
    {
        this.HP = HP * rat;
        this.DEF = DEF * rat;
        this.ATT = ATT * rat;
        this.SPD = SPD;
        this.FireType = FireType;
        this.ISA = ISA;
        this.RNG = RNG;
        this.CDSP = CDSP;
        this.RHP = RHP * rat;
        this.CRT = CRT;
        this.CDMG = CDMG;
    }

    /// <summary>
    /// Adds each numeric field of both inputs into a new instance, leaving both inputs unchanged.
    /// FireType comes only from addAttr, so fixAttr's firing type is not kept.
    /// </summary>
    public static TankAttr GetPlayerAttr(TankAttr fixAttr, TankAttr addAttr)
    {
        return new TankAttr(fixAttr.HP + addAttr.HP, fixAttr.DEF + addAttr.DEF, fixAttr.ATT + addAttr.ATT, fixAttr.SPD + addAttr.SPD, fixAttr.CRT + addAttr.CRT, fixAttr.CDMG + addAttr.CDMG, fixAttr.ISA + addAttr.ISA, fixAttr.RNG + addAttr.RNG, fixAttr.CDSP + addAttr.CDSP, fixAttr.RHP + addAttr.RHP, addAttr.FireType);
    }

    /// <summary>
    /// Every entry in every dictionary adds its value to the matching field, so the same key in two
    /// list items stacks: ATT 5 and ATT 3 add 8. ToolEnum values with no case are ignored. A null
    /// addAttr makes the Count access throw.
    /// </summary>
    public void AddShiGuan(ShiGuanData data)
    {
        for (int i = 0; i < data.addAttr.Count; i++)
        {
            foreach (KeyValuePair<ToolEnum, float> dicItem in data.addAttr[i])
            {
                switch (dicItem.Key)
                {
                    case ToolEnum.HP:
                        {
                            HP += dicItem.Value;
                        }
                        break;

                    case ToolEnum.DEF:
                        {
                            DEF += dicItem.Value;
                        }
                        break;

                    case ToolEnum.ATT:
                        {
                            ATT += dicItem.Value;
                        }
                        break;

                    case ToolEnum.SPD:
                        {
                            SPD += dicItem.Value;
                        }
                        break;

                    case ToolEnum.ISA:
                        {
                            ISA += dicItem.Value;
                        }
                        break;

                    case ToolEnum.RNG:
                        {
                            RNG += dicItem.Value;
                        }
                        break;

                    case ToolEnum.CDSP:
                        {
                            CDSP += dicItem.Value;
                        }
                        break;

                    case ToolEnum.RHP:
                        {
                            RHP += dicItem.Value;
                        }
                        break;
                    case ToolEnum.CRT:
                        {
                            CRT += dicItem.Value;
                        }
                        break;
                    case ToolEnum.CDMG:
                        {
                            CDMG += dicItem.Value;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 for any ToolEnum without a case; the caller cannot tell that apart from a field
    /// whose value really is 0.
    /// </summary>
    public float GetAttrByToolEnum(ToolEnum toolEnum)
    {
        switch (toolEnum)
        {
            case ToolEnum.HP:
                return HP;
            case ToolEnum.DEF:
                return DEF;
            case ToolEnum.ATT:
                return ATT;
            case ToolEnum.SPD:
                return SPD;
            case ToolEnum.ISA:
                return ISA;
            case ToolEnum.RNG:
                return RNG;
            case ToolEnum.CDSP:
                return CDSP;
            case ToolEnum.RHP:
                return RHP;
            case ToolEnum.CRT:
                return CRT;
            case ToolEnum.CDMG:
                return CDMG;
        }

        return 0;
    }

    /// <summary>
    /// Goes through the unscaled constructor, so all ten numbers and FireType are copied as they
    /// stand into a separate object.
    /// </summary>
    public TankAttr Copy()
    {
        return new TankAttr(HP, DEF, ATT
            , SPD, CRT, CDMG, ISA, RNG
            , CDSP, RHP, FireType);
    }
}
