/*
 * Request with no fields; GetUrl returns month/getMonthCardInfo as its path.
 */
using UnityEngine;

public class C2S_GetMonthCardInfo : C2SMessageBase {
	public override string GetUrl ()
	{
		return "month/getMonthCardInfo";
	}


}
