/*
 * Request with no fields whose GetUrl override returns rewardAction/getECInfo.
 */
using UnityEngine;

public class C2S_GetECAC : C2SMessageBase {
	public override string GetUrl ()
	{
		return "rewardAction/getECInfo";
	}
}
