/*
 * Lists the three kinds of reward that an egg draw can yield.
 */
using UnityEngine;

public enum EggRewardType
{
    Pet,
    Egg,
    Item,//图标的其他物品，除了可以解锁的装备/宠物/炮台
}
