/*
 * Player resource snapshot; every field starts at -1 until it is assigned.
 */
using UnityEngine;

public class S2C_PlayerSimpleInfo 
{
	public int energyCan=-1;
	public int coins=-1;
	public int money=-1;
	public int power=-1;
	public int maxPower=-1;
	public int vipLevel = -1;
	public int countDown = -1;

}
