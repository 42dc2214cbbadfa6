/*
 * Response wrapping a list of Vipinfo entries, which VipInfoData consumes.
 */
using System.Collections.Generic;

public class S2C_VipInfo
{
	public List<Vipinfo> vipinfos;
}
