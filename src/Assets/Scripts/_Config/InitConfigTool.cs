using System;
using System.Reflection;
using LitJson;

/// <summary>
/// 标记：取到服务器游戏配置后调用的静态方法 static void X(JsonData)
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitConfigAttribute : Attribute
{
}

/// <summary>
/// 标记：取到服务器玩家游戏数据后调用的静态方法 static void X(JsonData)
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitGameDataAttribute : Attribute
{
}

/// <summary>
/// 把服务器数据分发给标了特性的静态方法
/// </summary>
public static class InitConfigTool
{
    /// <param name="attribute">InitConfigAttribute 或 InitGameDataAttribute</param>
    /// <param name="jsonData">服务器返回的数据</param>
    public static void Init(Type attribute, JsonData jsonData)
    {
        foreach (Type type in typeof(InitConfigTool).Assembly.GetTypes())
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.IsDefined(attribute, false))
                {
                    method.Invoke(null, new object[] { jsonData });
                }
            }
        }
    }
}
