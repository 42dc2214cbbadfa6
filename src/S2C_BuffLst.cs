/*
 * Response holding a list of BuffInfo; the parameterless constructor leaves buffs null.
 */
using System.Collections.Generic;

public class S2C_BuffLst {
    public List<BuffInfo> buffs;

    public S2C_BuffLst() { }

    public S2C_BuffLst(List<BuffInfo> _data)
    {
        buffs = _data;
    }
}
