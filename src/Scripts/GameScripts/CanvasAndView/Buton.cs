/*
 * Red-packet button that hands itself to OnClickFunc on each click and shows its Hongbao amount in
 * yuan on the child Text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "我的界面"上的红包按钮：带一个红包数据，点击交给界面处理
/// </summary>
public class Buton : MonoBehaviour
{
    public Hongbao DatCount = new Hongbao();
    /// <summary>
    /// 点击时调用（由界面设置）
    /// </summary>
    public Func<Buton, bool> OnClickFunc;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickFunc?.Invoke(this);
        });
    }

    /// <summary>
    /// 刷新按钮上的金额
    /// </summary>
    public void Refresh()
    {
        // hebao entries show the tier's canWithdrawWayMoney in fen divided by 100 (150 gives 1.5);
        // other entries show Value*3/10 (5 gives 1.5).
        float money = DatCount.huaFeiEnmu == HuaFeiEnmu.hebao ? WithdrawWay.NewWithdrawWayConfigs.Find(c => c.id == DatCount.ConfigId).canWithdrawWayMoney / 100f : DatCount.Value * 3 / 10f;
        GetComponentInChildren<Text>().text = $"{money}元";
    }
}
