using UnityEngine;

//远程电脑目前用到的敌人
public class Enemy : BaseEnemy
{
  
}
