/*
 * Request with no fields; GetUrl returns rewardAction/getRMBInfo as its path.
 */
using UnityEngine;

public class C2S_GetRMBAC : C2SMessageBase {

	public override string GetUrl ()
	{
		return "rewardAction/getRMBInfo";
	}

}
