using UnityEngine;

public class MenuManager : MonoBehaviour {

	private Menu currentMenu;

	/// <summary>
	/// Closes the menu shown before and opens this one.
	/// </summary>
	public void ShowMenu(Menu menu)
	{
		if (currentMenu)
			currentMenu.gameObject.SetActive(false);
		currentMenu = menu;
		currentMenu.gameObject.SetActive(true);
	}

	public void ShowMask(Menu mask)
	{
		mask.gameObject.SetActive(true);
	}
}
