/*
 * Month card response holding integer result, leftReward and leftDay values.
 */
using UnityEngine;

public class S2C_MonthCardInfo {
	public int result;

	public int leftReward;

	public int leftDay;
}
