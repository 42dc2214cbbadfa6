/*
 * Request with no fields; GetUrl returns rewardAction/getPowerInfo as its path.
 */
using UnityEngine;

public class C2S_GetPowerAC : C2SMessageBase {

	public override string GetUrl ()
	{
		return "rewardAction/getPowerInfo";
	}

}
