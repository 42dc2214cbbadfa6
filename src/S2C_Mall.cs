/*
 * Response wrapping a list of S2C_MallItem entries under the field mall.
 */
using System.Collections.Generic;
using UnityEngine;

public class S2C_Mall
{
    public List<S2C_MallItem> mall;
}
