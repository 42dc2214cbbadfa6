using System;

[AttributeUsage(AttributeTargets.Property)]
public class ColumnMatachingAttribute : Attribute
{
    public string[] ColumnNames;
    public ColumnMatachingAttribute(params string[] matchingColumnNames)
    {
        ColumnNames = matchingColumnNames;
    }
}

[AttributeUsage(AttributeTargets.Property)]
public class ColumnKeyMatachingAttribute : Attribute
{
    public ColumnKeyMatachingAttribute()
    {
    }
}
