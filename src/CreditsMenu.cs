/*
 * A Menu subclass whose constructor and private Test method are both empty.
 */
using UnityEngine;

public class CreditsMenu : Menu
{
	public CreditsMenu ()
	{
	}

	void Test()
	{
	}
}
