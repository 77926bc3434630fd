/*
 * Switches the linked main menu to its adventure state when called.
 */
using UnityEngine;

public class GoToAdventure : MonoBehaviour
{
	public NewMainMenu Menu;

	public void GoToAdventureScreen()
	{
		Menu.SetState(NewMainMenu.MenuState.Adventure);
	}
}
