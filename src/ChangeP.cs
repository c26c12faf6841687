/*
 * Prepares a level layout from LevelData. It caps addTimes at addCount and shifts every tool's
 * grid coordinates so their bounding box sits around the origin. It then indexes occupied cells by
 * x and collects the free interior cells into listKongDi. The LevelOne objects of
 * levelData.arrToolData are changed in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChangeP
{
    public  int addCount;
    public  int addTimes;
    public  int distanceX;
    public  int distanceY;
    public  float ddX;
    public  float ddY;
    public Vector3 xuanZhuan;
    public List<LevelOne> arrToolData = new List<LevelOne>();
    public List<Vector3> listKongDi = new List<Vector3>();
    /// <summary>
    /// Maps each shifted x to the y values occupied in that column, so CreatorKongDi can test
    /// whether a cell is taken.
    /// </summary>
    Dictionary<int, List<int>> dicXY = new Dictionary<int, List<int>>();
    public ChangeP(LevelData levelData)
    {
        arrToolData = levelData.arrToolData;
        addCount = levelData.addCount;
        addTimes = levelData.addTimes;
        if (addTimes > addCount)
        {
            addTimes = addCount;
        }
        float maxX = 0;
        float maxY = 0;
        float minX = 999;
        float minY = 999;
        arrToolData.ForEach(one => {
            if (one.x > maxX)
            {
                maxX = one.x;
            }
            if (one.y > maxY)
            {
                maxY = one.y;
            }
            if (one.x < minX)
            {
                minX = one.x;
            }
            if (one.y < minY)
            {
                minY = one.y;
            }
        });

        distanceX = Mathf.RoundToInt(maxX) - Mathf.RoundToInt(minX)+1;
        distanceY = Mathf.RoundToInt(maxY) - Mathf.RoundToInt(minY)+1;
        // An odd span gives 0 and an even span gives 0.5. For example, x from 2 to 5 gives
        // distanceX 4 and ddX 0.5, so offectX = (int)(3.5 - 0.5) = 3 and the shifted x runs from
        // -1 to 2.
        ddX = Mathf.Abs(distanceX % 2) != 0 ?0: 0.5f;
        ddY = Mathf.Abs(distanceY % 2) != 0 ?0: 0.5f;

        int offectX = (int)((maxX + minX)*0.5f - ddX);
        int offectY = (int)((maxY + minY) * 0.5f - ddY);
        arrToolData.ForEach(one => {
            one.x -= offectX;
            one.y -= offectY;
            if (!dicXY.ContainsKey(one.x))
            {
                dicXY.Add(one.x, new List<int>());
            }
            dicXY[one.x].Add(one.y);
        });

        CreatorKongDi();
    }

    void CreatorKongDi()
    {
        // This uses the same centring as the constructor. Because i starts at 1 and stays below
        // distanceX, distanceX 4 (x from -1 to 2) tests x1 0..2, and distanceX 5 (x from -2 to 2)
        // tests x1 -1..2.
        int x =(int) (distanceX / 2 - ddX);
        int y = (int)(distanceY / 2 -ddY);
        for (int i = 1; i < distanceX; i++)
        {
            for(int j = 1; j < distanceY; j++)
            {
                int x1 = i - x;
                int y1 = j - y;
                // Only cells that no tool occupies are added, all at z 0.
                if (!(dicXY.ContainsKey(x1)&&dicXY[x1].Contains(y1)))
                {
                    listKongDi.Add(new Vector3(x1, y1, 0));
                }
            }
        }

    }
}
