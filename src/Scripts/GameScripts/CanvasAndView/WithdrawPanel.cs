/*
 * Withdraw panel: shows the WX nickname and avatar, and switches between bound and unbound layouts
 * and between two HbMode layouts. The withdraw buttons share one handler that posts a request
 * through WithdrawManager; the hebao kind also trades coins through a reward ad.
 * WithdrawManager.refresh and the delayed macBut handler rerun Refresh, which redraws the layouts,
 * nickname, icon and each button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WithdrawPanelData : BaseUIData
{
    public bool isOne;
}
public partial class WithdrawPanel : BaseUI
{
    public Button WITHDRAWALS, back;
    public Text nickName_text, Prompt_text, tooltip_text, lingqu_text, myNickName_text, myPassword_text;
    public GameObject WX, NoWX, coin_obj, minGo, maxGo;
    public Snail snail;
    public Button login_but;
    public Button macBut;
    public RawImage icon;
    public Buton zfblogin_but, coin_but,hb_but,wx_but,hongbao_but;
    public Sprite zfb_daihongbao, zfb_defaultImage,wx_hongbaobeijing,wx_defaultImage,wx_yqfright, zfb_yqfleft;
    public Image wx_but_image;
    private WithdrawPanelData mydata;
    public override string UIPrefabName
    {
        get
        {
            return "WithdrawPanel";
        }
    }

    public override string UIDescribe
    {
        get
        {
            return "我的界面";
        }
    }

    public override UILevel UILevel
    {
        get
        {
            return global::UILevel.Middle;
        }
    }

    bool isHebao;
    /// <summary>
    /// Creates a GameObject carrying WithdrawManager when the singleton returns null, then reads
    /// Get again.
    /// </summary>
    WithdrawManager MyManager
    {
        get
        {
            if (UnityDoDesSingle<WithdrawManager>.Get == null)
            {
                GameObject g = new GameObject("UnityDoDesSingle<MyManager>.Get");
                g.AddComponent<WithdrawManager>();
            }
            return UnityDoDesSingle<WithdrawManager>.Get;
        }
    }
    public override void Init()
    {
        Debug.Log("提现界面");
        base.Init();
        InitWithdrawWay();
        UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.WithdrawalPage);
        back.onClick.AddListener(delegate
        {
            UnityDoDesSingle<UIManager>.Get.CloseUI<WithdrawPanel>();
        });

        // Shared click handler for all five withdraw buttons; it always returns false to
        // OnClickFunc. The hebao kind converts 100000 coins and posts with isHebao true. The wx
        // kind posts with Value times 0.3, so Value 10 sends 3. Other kinds do nothing.
        Func<Buton,bool> Func = delegate (Buton but)
        {
            Hongbao h = but.DatCount;
            switch (h.huaFeiEnmu)
            {
                case HuaFeiEnmu.hebao:
                    isHebao = true;
                    WithdrawalsCoin(100000);
                    // The post starts right away, whether or not WithdrawalsCoin had enough
                    // balance or its ad completed.
                    StartCoroutine(MyManager.PostHB_Coroutine(null, h.ConfigId, isHebao));
                    break;
                case HuaFeiEnmu.wx:
                    isHebao = false;
                    StartCoroutine(MyManager.PostHB_Coroutine(null, h.ConfigId, isHebao,((float)h.Value)*0.3f));
                    break;
                default:
                    break;
            }
            return false;
        };
        // Static hook: WithdrawManager can trigger the tip-and-refresh on whichever panel assigned
        // it last.
        WithdrawManager.refresh = () => { StartCoroutine(_refresh()); };
        zfblogin_but.OnClickFunc = Func;
        coin_but.OnClickFunc = Func;
        hb_but.OnClickFunc = Func;
        wx_but.OnClickFunc = Func;
        hongbao_but.OnClickFunc = Func;
        macBut.onClick.AddListener(delegate
        {
            UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(delegate
            {
               
                Refresh();
            }, 1);
        });
        // A finished WX login reloads the avatar through IsRefreshIcon; plain assignment replaces
        // any earlier handler.
        WXLoginManager.Instance.WXLoginAction = delegate
        {
            StartCoroutine(IsRefreshIcon());
        };
    }
    IEnumerator _refresh()
    {
        UnityDoDesSingle<UIManager>.Get.ShowTipPanel("输入的自无误");
        yield return new WaitForSeconds(1);
        Refresh();
    }
    /// <summary>
    /// 给玩家金币
    /// </summary>
    /// <param name="number"></param>
    void WithdrawalsCoin(int number)
    {
        // Coins are added only after the reward ad callback. With a balance of 80000 and number
        // 100000, the balance tooltip shows instead.
        if (number <= UnityDoDesSingle<GameDataManager>.Get.GetMoney)
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.WithdrawalsCoinVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(delegate
            {
                UnityDoDesSingle<GameDataManager>.Get.AddCoin(number,false);
                StartCoroutine(_refresh());
            });


        }
        else
        {
            Debug.Log("余额不足");
            Tooltip.ShowTooltip(UnityDoDesSingle<LanguageManager>.Get.GetTextValue("Common.BalanceNotEnough"));
        }
    }

    Func<int, bool> zfbfunc = (i) =>
    {
        return false;
    };
    public override void Refresh()
    {
        Debug.Log("我的界面刷新");
        lingqu_text.text = UnityDoDesSingle<LanguageManager>.Get.GetTextValue("Common.CollectionContent");
        // The bound layout shows when the saved PlayerPrefs value for this key (default 0) equals
        // IntWx, or when IntWx is 2 or 3. Otherwise the unbound layout shows, unless HbMode is 2,
        // which hides both.
        if (PlayerPrefs.GetInt("WXOpenNowBind" + GameManager.WXOpenNowBind, 0) == UnityDoDesSingle<GameDataManager>.Get.IntWx || 2 == UnityDoDesSingle<GameDataManager>.Get.IntWx || 3 == UnityDoDesSingle<GameDataManager>.Get.IntWx)
        {
            WX.SetActive(true);
            NoWX.SetActive(false);
        }
        else
        {
            WX.SetActive(false);
            NoWX.SetActive(true);
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.HbMode == 2)
            {
                WX.SetActive(false);
                NoWX.SetActive(false);
            }

        }

        // minGo and maxGo are mutually exclusive, driven by HbMode == 2.
        minGo.SetActive( UnityDoDesSingle<GameDataManager>.Get.GameDataModel.HbMode == 2);
        maxGo.SetActive(!minGo.activeSelf);
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.HbMode == 2)
        {
            coin_obj.SetActive(true);
            coin_but.GetComponent<Image>().sprite = wx_defaultImage;
        }
        else
        {
            // coin_obj is active in both modes; only the sprites differ.
            coin_obj.SetActive(true);           
            hb_but.GetComponent<Image>().sprite = zfb_defaultImage;
            hongbao_but.GetComponent<Image>().sprite = zfb_yqfleft;
            coin_but.GetComponent<Image>().sprite = wx_defaultImage;
        }
        wx_but_image.color = new Color(1,1,1,1);

        // The icon coroutine may wait across frames, while the nickname and buttons refresh at
        // once.
        StartCoroutine(IsRefreshIcon());
        RefreshNickName();
        RefreshHBView();
        zfblogin_but.Refresh();
        hb_but.Refresh();
        hongbao_but.Refresh();
        coin_but.Refresh();

    }

    void RefreshNickName()
    {
        // Falls back to the skin's nickname when the WX nickname is null or empty.
        nickName_text.text= string.IsNullOrEmpty(WXLoginManager.WxNckName) ? UnityDoDesSingle<GameDataManager>.Get.GetSkin.PlayerNickName_can_Unusual_Exceptions:WXLoginManager.WxNckName;
    }
    /// <summary>
    /// Uses the cached GameDataManager icon when present. Otherwise it polls WXLoginManager.WxIcon
    /// every frame, with no limit, until it is non-null, then caches it for later opens.
    /// </summary>
    private IEnumerator IsRefreshIcon()
    {
        var cachedIcon = UnityDoDesSingle<GameDataManager>.Get.WxIcon;
        if (cachedIcon != null)
        {
            icon.texture = cachedIcon;
        }
        else
        {
            Texture wxIcon = WXLoginManager.WxIcon;
            while (wxIcon == null)
            {
                yield return 0;
                wxIcon = WXLoginManager.WxIcon;
            }
            UnityDoDesSingle<GameDataManager>.Get.WxIcon = wxIcon;
            icon.texture = wxIcon;
        }
    }
}
