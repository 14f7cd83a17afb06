/*
 * Holds only the isOne flag passed as panel data.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyPanelData : BaseUIData
{
    public bool isOne;
}
