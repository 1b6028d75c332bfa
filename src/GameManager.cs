using UnityEngine;

public class GameManager : Singleton<GameManager>
{
	// The level being played, set by the game; the backgrounds read it.
	public int Level;
}
