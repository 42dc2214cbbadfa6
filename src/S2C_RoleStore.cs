/*
 * Role store entry: two price pairs and three preTaskIds, where RoleData skips zeros.
 */
using UnityEngine;

public class S2C_RoleStore {
	public  int id;
	public  int roleId;
	public  int priceType1;
	public  int price1;
	public  int priceType2;
	public  int price2;
	public  int preTaskId1;
	public  int preTaskId2;
	public int preTaskId3;

}
