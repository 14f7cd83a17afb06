/*
 * A withdrawal-record panel: Init hides the row template and binds the back button, each Open asks
 * the server for the list, and the callback rebuilds the rows from copies of the template.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现记录：每次打开向服务器要一次提现列表（WXQuery），一条记录一行
/// </summary>
public class RecordPanel : BaseUI
{
    public Button back;
    /// <summary>
    /// 记录列表的父物体
    /// </summary>
    public Transform content;
    /// <summary>
    /// 一条记录的模板，子物体 fee、time 是金额和时间
    /// </summary>
    public GameObject item;
    /// <summary>
    /// 没有记录时的提示
    /// </summary>
    public GameObject empty;

    private List<GameObject> items = new List<GameObject>();

    public override string UIPrefabName
    {
        get
        {
            return "RecordPanel";
        }
    }

    public override string UIDescribe
    {
        get
        {
            return "提现记录";
        }
    }

    public override UILevel UILevel
    {
        get
        {
            return global::UILevel.Middle;
        }
    }

    public override void Init()
    {
        base.Init();
        // Hidden so the template itself never shows; the rows are active copies of it.
        item.SetActive(false);
        back.onClick.AddListener(delegate
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<RecordPanel>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        UnityDoDesSingle<HttpTool>.Get.WXQuery(RefreshList);
    }

    void RefreshList(List<HttpTool.query> queries)
    {
        // Rows from the previous opening are destroyed first, so reopening does not duplicate
        // them.
        foreach (GameObject go in items)
        {
            Destroy(go);
        }
        items.Clear();
        foreach (HttpTool.query query in queries)
        {
            GameObject go = Instantiate(item, content);
            go.SetActive(true);
            // fee is in cents: 30 shows as 0.3元 and 500 as 5元.
            go.transform.Find("fee").GetComponent<Text>().text = $"{query.fee / 100f}元";
            go.transform.Find("time").GetComponent<Text>().text = query.time_fmt;
            items.Add(go);
        }
        // The empty hint shows only when the server returned no records.
        empty.SetActive(queries.Count == 0);
    }
}
