/*
 * Method attribute carrying an integer order, exposed through GetOrder; constructing it logs a
 * message.
 */
using System;
using UnityEngine;
[AttributeUsage(AttributeTargets.Method)]
public class GameStartInitAttribute : Attribute
{
    int Order;
    public GameStartInitAttribute(int order)
    {
        Debug.Log("游戏开始初始化");
        Order = order;
    }

    public int GetOrder
    {
        get
        {
            return Order;
        }
    }
}
