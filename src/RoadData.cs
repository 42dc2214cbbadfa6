/// <summary>
/// Builds a road from one row: its ID, an enum road type, then exactly ten generate entries of four
/// cells each, so a row needs 42 cells.
/// </summary>
public class StaticRoadData
{
    public int n_RoadID;
    public eRoadType roadType;
    public StaticGenerateInfo[] generateGroups;
    public StaticRoadData(DataRow data)
    {
        n_RoadID = data.Pull(n_RoadID);
        // The Enum overload accepts the type's name or its numeric value.
        roadType = (eRoadType)data.Pull(roadType);
        generateGroups = new StaticGenerateInfo[10];
        for (int i = 0; i < generateGroups.Length; i++)
        {
            generateGroups[i] = new StaticGenerateInfo(data);
        }
    }

    public StaticRoadData() { }
}

public class StaticGenerateInfo
{
    public GenerateObjType e_type;
    public uint n_matrixIndex;
    public int n_generateObjID;
    public ushort u_diffcuty;

    public StaticGenerateInfo(DataRow data)
    {
        e_type = (GenerateObjType)data.Pull(e_type);
        n_matrixIndex = data.Pull(n_matrixIndex);
        n_generateObjID = data.Pull(n_generateObjID);
        u_diffcuty = data.Pull(u_diffcuty);
    }
}
