/// <summary>
/// One roulette cell, which either holds a reward or is empty, depending on the constructor used.
/// </summary>
public class RouletteCellData
{

    public RouletteCellData(RewardResource data)
    {
        Data = data;
        IsEmpty = false;
    }

    public RouletteCellData()
    {
        Data = null;
        IsEmpty = true;
    }

    public bool IsEmpty { get; private set; }

    public RewardResource Data { get; private set; }
}
