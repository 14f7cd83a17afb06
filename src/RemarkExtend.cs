/*
 * RemarkAttribute stores a display name on an enum field. GetRemark finds the field named by the
 * value through reflection and returns that name, or the value's own name when the field has no
 * remark.
 */
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
public class RemarkAttribute : Attribute
{
    public RemarkAttribute(string name)
    {
        Name = name;
    }

    public string Name { get; private set; }
}

public static class RemarkExtend
{
    public static string GetRemark(this Enum enumValue)
    {
        var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
        if (fieldInfo.IsDefined(typeof(RemarkAttribute), true))
        {
            return ((RemarkAttribute)fieldInfo.GetCustomAttribute(typeof(RemarkAttribute))).Name;
        }

        return enumValue.ToString();
    }
}
