/// <summary>
/// Builds a drop group from one row: an id, a ushort count, then count DropItems that each pull
/// four cells (itemId, diffculty, itemCount, rate), so a count of 2 needs 10 cells.
/// </summary>
public class StaticDropGroupData
{
    public int id;
    public ushort count;
    public DropItem[] dropLst;

    public StaticDropGroupData(DataRow _data)
    {
        id = _data.Pull(id);
        count = _data.Pull(count);
        dropLst = new DropItem[count];
        for (int i = 0; i < count; i++)
        {
            dropLst[i] = new DropItem(_data);
        }
    }
}

public class DropItem
{
    public int itemId;
    public ushort diffculty;
    public ushort itemCount;
    public int rate;

    public DropItem(DataRow _data)
    {
        itemId = _data.Pull(itemId);
        diffculty = _data.Pull(diffculty);
        itemCount = _data.Pull(itemCount);
        rate = _data.Pull(rate);
    }
}
