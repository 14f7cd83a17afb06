/*
 * Links one amount toggle to its WithdrawPanel: turning it on asks the panel to select that tier,
 * and a refusal turns it back off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现页面上的金额选项：选中时把自己的档位交给提现页面，条件不满足就取消选中
/// </summary>
public class SelectAwardToggle : MonoBehaviour
{
    private bool isBind;
    private bool isBack;

    /// <summary>
    /// 绑定到所在的提现页面，档位序号是本选项在页面所有选项里的位置（和页面的 Toggles 一致）；只绑定一次
    /// </summary>
    public void Bind()
    {
        if (isBind)
        {
            return;
        }
        isBind = true;
        Toggle toggle = GetComponent<Toggle>();
        WithdrawPanel panel = GetComponentInParent<WithdrawPanel>();
        // The tier index is the toggle's position among all toggles under the panel; the third
        // toggle gives 2.
        int index = Array.IndexOf(panel.GetComponentsInChildren<Toggle>(), toggle);
        toggle.onValueChanged.AddListener((isOn) =>
        {
            if (!isOn)
            {
                //取消选中；选不了时自己退回的不算
                if (!isBack)
                {
                    panel.NewRefresh(-1, toggle);
                }
                return;
            }
            //选不了（余额不足、未解锁）时页面会切回上一次的选项，自己退回未选中
            if (!panel.NewRefresh(index, toggle))
            {
                // Setting isOn raises onValueChanged(false) again at once; isBack keeps that
                // reverted call from reporting -1 to the panel.
                isBack = true;
                toggle.isOn = false;
                isBack = false;
            }
        });
    }
}
