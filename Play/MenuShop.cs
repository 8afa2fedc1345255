using UnityEngine;

// The Menu scene's shop and level selection, built in code.
public static class MenuShop
{
	// Builds the shop and its windows in the Menu scene; returns its ShopManager.
	public static ShopManager BuildShop(Camera camGui, Transform mainCam)
	{
		return null;
	}

	// Builds the level selection window (inactive until Start is pressed); returns its root.
	public static GameObject BuildLevelSelection(Camera camGui, Transform mainCam, GameObject mainMenu)
	{
		return null;
	}
}
