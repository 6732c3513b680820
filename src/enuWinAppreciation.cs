/// <summary>
/// Extra appreciation pictures of the win menu ("images/APRECIATIONS/M0" + value); star counts 0
/// to 3 use pictures 1 to 4.
/// </summary>
public enum enuWinAppreciation {
	passable = 5,
	pave = 6
}
