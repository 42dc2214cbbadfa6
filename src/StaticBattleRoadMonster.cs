/// <summary>
/// Reads an ID, a count, then that many monster IDs, so a count of 3 uses five cells.
/// </summary>
public class StaticBattleRoadMonster
{
    public int Id;
    public int MonsterCount;
    public int[] MonsterId;

    public StaticBattleRoadMonster(DataRow _data)
    {
        Id = _data.Pull(Id);
        MonsterCount = _data.Pull(MonsterCount);
        MonsterId = new int[MonsterCount];
        for (int i = 0; i < MonsterCount; i++)
        {
            // Passing Id only selects the int overload.
            MonsterId[i] = _data.Pull(Id);
        }
    }
}
