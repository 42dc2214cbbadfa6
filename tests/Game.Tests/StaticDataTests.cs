/*
 * Tests check the static tables loaded by CoreStaticDataManager, following ids from one table to
 * another: role to resource and skill, and skill to its base properties. They also test
 * FieldParser on small tab-separated texts. Those tests show that columns are matched by header
 * name and that comment lines and blank lines are skipped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

public class StaticDataTests
{
    [Fact]
    public void ManagerLoadsTheShippedTables()
    {
        CoreStaticDataManager data = CoreStaticDataManager.instance;

        StaticRoleData role = data.GetRoleByID(1001);
        Assert.Equal(1002, role.nextStar_RoleId);
        Assert.Equal("Hero01", data.GetResourceById(role.modId).str_ResourceName);
        Assert.Equal(10002, data.GetSkillInfoByID(role.basicSkill).Lv2_skillid);
        Assert.Equal(2004, data.GetSkillInfoByID(80009).skillBasePropertys[0].n_baseID);
        Assert.Equal(2, data.GetSkillInfoByID(90000).skillBasePropertys.Length);
        Assert.Equal("初级进化石", data.GetItemByID(20001).name);
        Assert.Equal("购买成功", data.GetErrorTextById(10001));
        Assert.Equal("网络异常", data.GetErrorTextById(9999));
        Assert.Equal(5, data.DicStaticActivityECSpendData.Count);
        Assert.Equal(6, data.DicStaticActivityRMBSpendData.Count);
        Assert.Equal(301, data.DicStaticActivityPowerData.id);
        Assert.Equal(10000, data.m_dicStaticEndlessBattleData[0].id);
        Assert.Single(data.m_dicStaticGuidanceBattleData);
        Assert.Equal(4, data.m_dicStaticNormalBattleData.Count);
        Assert.Equal(3, data.GetBattleRoadByID(1).RoadCount);
        Assert.Equal(eRoadType.Empty, data.m_StaticRoadData_Empty.roadType);
        Assert.Equal(0, data.m_lstStaticNoviceRewardData[0].starNumber);
        Assert.Equal(10, data.m_dicStaticConstantData[1001].Number);
        Assert.Equal(0, data.m_dicStaticVIPData[0].getLevel());
        // The expected count depends on the month the test runs in.
        Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), data.m_dicStaticSignInData.Count);
        Assert.Equal(2, data.m_dicStaticRecruitCondition.Count);
        Assert.Equal(50, data.GetSignAddCostById(19).number);
    }

    [Fact]
    public void FieldParserMapsColumnsByHeader()
    {
        // The comment line and the blank line are skipped. The header lists Number before id, and
        // the keys still come from the id column, 3 and 4. The type is read from "Coin" by name
        // and from "1" by number, and a trailing CR is tolerated.
        byte[] text = Encoding.UTF8.GetBytes("// 注释行\nNumber\tid\tType\n\n7\t3\tCoin\n9\t4\t1\r\n");
        Dictionary<ushort, StaticSignAddCost> costs = FieldParser.Parse<ushort, StaticSignAddCost>(text);
        Assert.Equal(new ushort[] { 3, 4 }, costs.Keys);
        Assert.Equal(ePriceType.Coin, costs[3].type);
        Assert.Equal(ePriceType.EnergyCan, costs[4].type);
        Assert.Equal(9, costs[4].number);

        // Lower-case "number" still fills Number, and the row is keyed by its id of 7.
        StaticConstantData constant = FieldParser.Parse<int, StaticConstantData>(Encoding.UTF8.GetBytes("id\ttype\tnumber\n7\t1\t25\n"))[7];
        Assert.Equal(25, constant.Number);
    }
}
