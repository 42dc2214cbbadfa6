/// <summary>
/// VIP数据（key为VIP等级）
/// </summary>
public class StaticVipData
{
    /// <summary>
    /// level is the only ColumnKeyMataching field, and unlike the Chinese-headed tables, every
    /// header here is the field's own name.
    /// </summary>
    [ColumnMataching("level"), ColumnKeyMataching]
    public int level;
    [ColumnMataching("experience")]
    public int experience;
    [ColumnMataching("addNumber")]
    public int addNumber;
    [ColumnMataching("powerLimitAdd")]
    public int powerLimitAdd;
    [ColumnMataching("reliveCost")]
    public int reliveCost;
    /// <summary>
    /// Both percent columns are ints, so they hold whole numbers only.
    /// </summary>
    [ColumnMataching("expPercent")]
    public int expPercent;
    [ColumnMataching("goldPercent")]
    public int goldPercent;
    [ColumnMataching("roleId")]
    public int roleId;
    [ColumnMataching("energyBottle")]
    public int energyBottle;
    [ColumnMataching("gold")]
    public int gold;
    /// <summary>
    /// Material rewards are three fixed id and count pairs numbered 1 to 3; a level with fewer
    /// materials still has all six fields.
    /// </summary>
    [ColumnMataching("materialId1")]
    public int materialId1;
    [ColumnMataching("materialNum1")]
    public int materialNum1;
    [ColumnMataching("materialId2")]
    public int materialId2;
    [ColumnMataching("materialNum2")]
    public int materialNum2;
    [ColumnMataching("materialId3")]
    public int materialId3;
    [ColumnMataching("materialNum3")]
    public int materialNum3;

    /// <summary>
    /// Each get method returns its public field unchanged, so reading the field or the getter gives
    /// the same value, and writing a field changes what its getter returns.
    /// </summary>
    public int getLevel() { return level; }
    public int getExperience() { return experience; }
    public int getAddNumber() { return addNumber; }
    public int getPowerLimitAdd() { return powerLimitAdd; }
    public int getReliveCost() { return reliveCost; }
    public int getExpPercent() { return expPercent; }
    public int getGoldPercent() { return goldPercent; }
    public int getRoleId() { return roleId; }
    public int getEnergyBottle() { return energyBottle; }
    public int getGold() { return gold; }
    public int getMaterialId1() { return materialId1; }
    public int getMaterialNum1() { return materialNum1; }
    public int getMaterialId2() { return materialId2; }
    public int getMaterialNum2() { return materialNum2; }
    public int getMaterialId3() { return materialId3; }
    public int getMaterialNum3() { return materialNum3; }
}
