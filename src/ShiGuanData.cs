/*
 * Data for one ShiGuan: name, image path, position, quality and a list of attribute bonus maps.
 */
using System.Collections.Generic;

using UnityEngine;

public class ShiGuanData
{
    public string mingZi;
    public string imgUrl;
    public ShiGuanWeiZhi weiZhi;
    public List<Dictionary<ToolEnum, float>> addAttr;
    public ShiGuanPinZhi pingZhi;
}
