/*
 * Splits tab-separated text into rows of string cells that constructors consume front to back
 * through typed Pull overloads, so fields must be pulled in column order. StaticConstantData holds
 * an id, type and number in private attribute-tagged fields behind properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class DataTable : List<DataRow>
{
    public DataTable(string data)
    {
        string[] rows = data.Split('\n');
        for (int i = 0; i < rows.Length; i++)
        {
            // Trim drops a trailing '\r' but also edge tabs, so empty first or last cells vanish;
            // blank and '//' rows are skipped.
            rows[i] = rows[i].Trim();
            if (rows[i].StartsWith("//") || string.IsNullOrEmpty(rows[i]))
            {
                continue;
            }

            Add(new DataRow(rows[i]));
        }
    }
}
public class DataRow : List<string>
{
    public DataRow(string data)
    {
        string[] components = data.Split('\t');
        base.AddRange(components);
    }

    public string Pull()
    {
        // Throws ArgumentOutOfRangeException once the row is used up.
        string result = this[0];
        this.RemoveAt(0);
        return result;
    }

    /// <summary>
    /// The argument is unused; it only selects the overload by type.
    /// </summary>
    public byte Pull(byte t)
    {
        return Convert.ToByte(Pull());
    }

    public ushort Pull(ushort t)
    {
        return Convert.ToUInt16(Pull());
    }

    public bool Pull(bool t)
    {
        // Goes through the int overload, so '0' yields false and '2' yields true.
        return Convert.ToBoolean(Pull(1));
    }

    public uint Pull(uint t)
    {
        return Convert.ToUInt32(Pull());
    }

    public int Pull(int t)
    {
        return Convert.ToInt32(Pull());
    }

    public float Pull(float t)
    {
        return Convert.ToSingle(Pull(), CultureInfo.InvariantCulture);
    }

    public Enum Pull(Enum t)
    {
        return (Enum)Enum.Parse(t.GetType(), Pull());
    }
}

//静态数据ID表
public class StaticConstantData
{
    [ColumnMataching("id"), ColumnKeyMataching]
    private int id;

    [ColumnMataching("type")]
    private int type;

    [ColumnMataching("number")]
    private int number;

    public StaticConstantData() { }
    public StaticConstantData(int id, int type, int number)
    {
        Id = id;
        Type = type;
        Number = number;
    }

    //表ID
    public int Id
    {
        get { return id; }
        set { id = value; }
    }


    //类型
    public int Type
    {
        get { return type; }
        set { type = value; }
    }

    //数量
    public int Number
    {
        get { return number; }
        set { number = value; }
    }
}
