/*
 * Defines the egg tiers, the sources a draw can be opened from, and the interface each draw
 * machine implements.
 */
using UnityEngine;

public enum EggType
{
	Normal,
	Advanced,
}

public enum OpenEggFrom	
{
	NONE,
	装备,
	炮台,
	宠物,
	武器,
	Endless,
	TowerEndless,
}

//所有的抽卡机，使用此接口
public interface OpenEggInf {
    void PlayOneShot();
	void PlaySuper();
    GameObject GetShowModel(OpenEggFrom from, int itemId, Transform container);
	void ShowShop();
}
