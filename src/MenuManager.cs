using UnityEngine;

public class MenuManager : MonoBehaviour {

	public Menu CurrentMenu;

	/// <summary>
	/// Closes the menu shown before and opens this one.
	/// </summary>
	public void ShowMenu(Menu menu)
	{
		if (CurrentMenu)
			CurrentMenu.gameObject.SetActive(false);
		CurrentMenu = menu;
		CurrentMenu.gameObject.SetActive(true);
	}

	public void ShowMask(Menu mask)
	{
		mask.gameObject.SetActive(true);
	}
}
