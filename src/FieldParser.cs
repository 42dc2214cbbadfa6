/*
 * Turns a UTF-8, tab-separated table into a dictionary of T keyed by K. The first row that is
 * neither blank nor starts with "//" is the header: each member of T carrying
 * ColumnMatachingAttribute is bound to the first header cell that equals one of its names, and the
 * member also marked ColumnKeyMatachingAttribute supplies the key. Every later row becomes a new
 * T, filled through SetValue, which converts each cell to the member's type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// 静态表解析：制表符分隔，首行为列名，按[ColumnMataching]对应字段
/// </summary>
public static class FieldParser
{
    public static Dictionary<K, T> Parse<K, T>(byte[] data) where T : new()
    {
        Dictionary<K, T> dic = new Dictionary<K, T>();
        MemberInfo[] columns = null;
        MemberInfo key = null;
        // The byte-order mark is stripped so the first header name still matches, and each line's
        // trailing carriage return is dropped below so CRLF files parse too.
        foreach (string line in Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split('\n'))
        {
            string row = line.TrimEnd('\r');
            if (row.Trim().Length == 0 || row.StartsWith("//"))
            {
                continue;
            }
            string[] cells = row.Split('\t');
            if (columns == null)
            {
                columns = new MemberInfo[cells.Length];
                foreach (MemberInfo member in typeof(T).GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ColumnMatachingAttribute column = (ColumnMatachingAttribute)Attribute.GetCustomAttribute(member, typeof(ColumnMatachingAttribute));
                    if (column == null)
                    {
                        continue;
                    }
                    int index = Array.FindIndex(cells, c => Array.IndexOf(column.ColumnNames, c.Trim()) >= 0);
                    if (index >= 0)
                    {
                        columns[index] = member;
                    }
                    if (Attribute.IsDefined(member, typeof(ColumnKeyMatachingAttribute)))
                    {
                        key = member;
                    }
                }
                continue;
            }
            T item = new T();
            // Bounded by both lengths: a short row leaves the remaining members at T's defaults,
            // and extra cells are ignored.
            for (int i = 0; i < columns.Length && i < cells.Length; i++)
            {
                if (columns[i] != null)
                {
                    SetValue(item, columns[i], cells[i].Trim());
                }
            }
            object keyValue = key is FieldInfo ? ((FieldInfo)key).GetValue(item) : ((PropertyInfo)key).GetValue(item, null);
            // A repeated key overwrites the earlier entry, so the last row wins.
            dic[(K)Convert.ChangeType(keyValue, typeof(K))] = item;
        }
        return dic;
    }

    private static void SetValue(object item, MemberInfo member, string cell)
    {
        FieldInfo field = member as FieldInfo;
        Type type = field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
        object value;
        if (type == typeof(string))
        {
            value = cell;
        }
        else if (cell.Length == 0)
        {
            // For non-string types an empty cell keeps the member's default, while string members
            // take it as empty text.
            return;
        }
        else if (type.IsEnum)
        {
            value = Enum.Parse(type, cell);
        }
        else
        {
            // The invariant culture makes "1.5" parse the same way under every device locale.
            value = Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
        }
        if (field != null)
        {
            field.SetValue(item, value);
        }
        else
        {
            ((PropertyInfo)member).SetValue(item, value, null);
        }
    }
}
