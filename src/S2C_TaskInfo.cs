/*
 * Response wrapping a list of S2C_TaskInfoMessage entries in taskInfos.
 */
using System.Collections.Generic;

public class S2C_TaskInfo
{
    public List<S2C_TaskInfoMessage> taskInfos;
}
