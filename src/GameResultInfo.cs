using UnityEngine;

/// <summary>
/// Per-game result totals; Prize and the buff counts are not part of ToString.
/// </summary>
public class GameResultInfo
{
	public GameResult Result;
	public float TimeResult;
	public int RedCristals;
	public int BlueCristals;
	public int GreenCristals;
	public int LastBestResult;
	public int TotalCoins;
	public IItemResource Prize;
	public int TrashItemsCount;
	public int FirstBuffUsageCount;
	public int SecondBuffUsageCount;

	public override string ToString ()
	{
		return string.Format ("\nResult: {0}\nTime:{1} \nCoins: {2}\nCrystals: Red - {3}, Blue - {4}, Green - {5}", Result, TimeResult, 
			TotalCoins, RedCristals, BlueCristals, GreenCristals);
	}
}
