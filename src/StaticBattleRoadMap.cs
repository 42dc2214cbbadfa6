/// <summary>
/// Reads an ID, a count, then that many road IDs from one row.
/// </summary>
public class StaticBattleRoadMap
{
    public int Id;
    public int RoadCount;
    public int[] RoadId;

    public StaticBattleRoadMap(DataRow _data)
    {
        Id = _data.Pull(Id);
        RoadCount = _data.Pull(RoadCount);
        RoadId = new int[RoadCount];
        for (int i = 0; i < RoadCount; i++)
        {
            // Pull(Id) only selects the int overload.
            RoadId[i] = _data.Pull(Id);
        }
    }
}
