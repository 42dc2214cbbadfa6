/*
 * Reply body with a single resultCode; the parameterless constructor lets JsonMapper create it.
 */
using UnityEngine;

public class S2C_ResultCode
{
    public ushort resultCode;

    public S2C_ResultCode()
    {
    }
}
