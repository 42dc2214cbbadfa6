/*
 * Attributes that mark fields or properties: one takes the column names a member matches, the
 * other takes no arguments.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ColumnMatachingAttribute : Attribute
{
    public string[] ColumnNames;
    public ColumnMatachingAttribute(params string[] matchingColumnNames)
    {
        ColumnNames = matchingColumnNames;
    }
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ColumnKeyMatachingAttribute : Attribute
{
    public ColumnKeyMatachingAttribute()
    {
    }
}
