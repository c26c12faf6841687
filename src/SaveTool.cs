/*
 * Holds placement data for items on the puzzle board. saveToolData is the serializable record of
 * one placed item. toolData describes an item type, and its constructor turns the occupy shape
 * code into the list of cells the item covers, given as offsets from its anchor cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class saveToolData
{

	public int id;
	
	public int dir;

	//底部格子坐标
	public int x;
	public int y;
	public int count;

	public saveToolData(int id, int dir, int x, int y, int count)
	{
		this.id = id;
		this.dir = dir;
		this.x = x;
		this.y = y;
		this.count = count;
	}
}

[Serializable]
public class toolData
{
	//9 障碍，8，导线孔,7 传送带，6 刷新，5 一次性碎块，
	//4 二合一碎块，3 三个四个可能有颜色的砖块，1 2 1*1粉色砖块 2*2 感叹号砖块

	public toolData(int id, string name, int zIndex,int hasDirection, string occupy, string img, int hasCount)
	{
		this.id = id;
		this.name = name;
		this.zIndex = zIndex;
		this.hasDirection = hasDirection;
		this.occupy = occupy;
		this.img = img;
		this.hasCount = hasCount;


		//暂时不要抽象那么厉害 反正就5个
		arrOffectPos = new List<Vector3>();

		// Offsets are (x, y), with y going down as it falls. "2" covers the anchor and the cell
		// below it, "2-h" the anchor and the cell to its left, and "3" three cells downward. "4"
		// covers the anchor, the cell below, the cell to the right and the cell below-right. Any
		// other code leaves the list empty.
		switch (this.occupy)
		{
			//1*1
			case "1":
				arrOffectPos.Add(new Vector3(0, 0, 0));
				break;
			//1*2
			case "2":
				arrOffectPos.Add(new Vector3(0, 0, 0));
				arrOffectPos.Add(new Vector3(0, -1, 0));
				break;
			case "2-h":
				arrOffectPos.Add(new Vector3(0, 0, 0));
				arrOffectPos.Add(new Vector3(-1, 0, 0));
				break;
			//1*3
			case "3":
				arrOffectPos.Add(new Vector3(0, 0, 0));
				arrOffectPos.Add(new Vector3(0, -1, 0));
				arrOffectPos.Add(new Vector3(0, -2, 0));    break;
			//2*2
			case "4":
				arrOffectPos.Add(new Vector3(0, 0, 0));
				arrOffectPos.Add(new Vector3(0, -1, 0));
				arrOffectPos.Add(new Vector3(1, 0, 0));
				arrOffectPos.Add(new Vector3(1, -1, 0));
				break;
		}
	}

	/// <summary>
	/// The copy is rebuilt through the constructor, so the offsets are computed again. pos, count
	/// and dir are not carried over and start at their defaults.
	/// </summary>
	public toolData copy()
    {
		return new toolData(id, name, zIndex, hasDirection, occupy, img, hasCount);
    }

	public int id;
	public string name;//名字
	public int zIndex;//层级


	public int hasDirection;//是否有方向 箭头为左上角
	/// <summary>
	/// 画面目标形状（1*1,1*2,1*3,2*2,2*2-L,2*2-Z）
	/// 格式
	///  0,0         1,1
	///  0,-1          1,-1
	/// 这样
	///    XX
	///    XX 
	/// </summary>
	public string occupy;
	public string img;//图片名字

	public int hasCount;//数量

	public Vector3 pos;// 填充后单位的位置
	public List<Vector3> arrOffectPos; //与中心点的偏移坐标 根据 occupy算出来


	//填充时候后期赋值的东西，在第一次放下的时候这个会被修改
	public int count;
	public int dir;
}
