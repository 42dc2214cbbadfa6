/*
 * Response wrapping a list of PackgeGiftData entries in mallInfos.
 */
using System.Collections.Generic;

public class S2C_PackgeGiftInfo {
	public List<PackgeGiftData> mallInfos;
}
