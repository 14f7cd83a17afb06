/*
 * Wraps most of the game's server exchanges. Each request method takes a configured HttpControl
 * from HttpPostListConfig, puts its JSON body in content, sets a callback on incident.OnCompleted
 * and passes it to HttpRank, which runs the request as a coroutine on this singleton. The
 * callbacks parse the reply with LitJson and write into shared state on GameDataManager,
 * GameManager, AdManager, AdConfig and ContinuousSignIn, often saving GameDataModel with
 * JsonTool.Save. Login (WXSion) stores the token and server game data, then starts an upload, the
 * avatar download and the withdrawal query. PostVerify sends whatever Passport holds, so
 * GetPassportNow has to succeed first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using AnyThinkAds.Api;

/// <summary>
/// Every request coroutine in this class is started on this instance, which the methods reach as
/// HttpTool.Get.
/// </summary>
public class HttpTool : UnityDoDesSingle<HttpTool>
{
    /// <summary>
    /// Raised by WXSion once the avatar texture has downloaded, with the stored nickname and that
    /// texture.
    /// </summary>
    public System.Action<string, Texture> refreshWxData;
    /// <summary>
    /// Raised by PostVerify after a successful upload, with the new AdSunNum total.
    /// </summary>
    public System.Action<int> RefreshAdNumView;
    public System.Action<bool> RefMaxQuan;
    /// <summary>
    /// Session passport written by GetPassportNow; it stays empty until that call succeeds, and
    /// PostVerify sends whatever value it holds at the time.
    /// </summary>
    string Passport = "";

    /// <summary>
    /// Sent as the app field by both sendADTT and sendTTcb.
    /// </summary>
    readonly string AppAbbr = "zcwzqjsb";

    /// <summary>
    /// Starts SendMsg on every HttpControl in post during the same frame, then waits for a result.
    /// </summary>
    public IEnumerator HttpRank(System.Action action = null, params HttpControl[] post)
    {
        for (int i = 0; i < post.Length; i++)
        {
            StartCoroutine(post[i].SendMsg());
        }

        // Polls once per frame (yield return 0) and finishes as soon as any single request reports
        // GetIsWancheng, not when all of them do; with an empty post array the loop never exits.
        while (true)
        {
            foreach (var item in post)
            {
                if (item.GetIsWancheng)
                {
                    // action runs at most once per HttpRank call, just before the coroutine ends;
                    // every caller in this class passes null and relies on incident.OnCompleted
                    // instead.
                    action?.Invoke();
                    yield break;
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Same wait-for-the-first-finished pattern as HttpRank, but it starts GetIcon on each request
    /// instead of SendMsg.
    /// </summary>
    public IEnumerator HttpTextureRank(System.Action action = null, params HttpControl[] post)
    {
        for (int i = 0; i < post.Length; i++)
        {
            StartCoroutine(post[i].GetIcon());
        }

        while (true)
        {
            foreach (var item in post)
            {
                if (item.GetIsWancheng)
                {
                    action?.Invoke();
                    yield break;
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Checks the game config for versions that must update and opens UpdatePanel when the running
    /// version is one of them.
    /// </summary>
    public void RefreshApk()
    {
        var Game = HttpPostListConfig.GetGameConfigData;//获取游戏配置数据

        Game.incident.OnCompleted = (data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            if ((int)jsonData["status"] == 1)
            {
                jsonData = jsonData["data"];

                try
                {
                    // needVersions is a '_'-joined list; for example "A_B" opens the update panel
                    // only when Application.version equals A or B exactly, because the comparison
                    // is plain string equality.
                    string versions = jsonData["needVersions"].ToString();
                    Debug.Log("app版本号" + versions);
                    if (!string.IsNullOrEmpty(versions))
                    {
                        // DownLoadVersion keeps the whole list even when no entry matches the
                        // running version.
                        CoerceUpdate.DownLoadVersion = versions.ToString();
                        string[] versionList = (versions.ToString().Split('_'));
                        for (int i = 0; i < versionList.Length; i++)
                        {
                            Debug.Log("各版本号" + versionList[i]);
                            if (versionList[i].Equals(Application.version.ToString()))
                            {
                                // DownLoadApkUrl is set before UpdatePanel opens; any exception in
                                // this block, such as a failed lookup, lands in the empty catch,
                                // and then no panel opens.
                                CoerceUpdate.DownLoadApkUrl = jsonData["zcwzqDownLoadUrl"].ToString();
                                Debug.Log("打开强制更新页面");
                                UIManager.Get.OpenUI<UpdatePanel>();
                            }
                        }
                    }
                }
                catch (System.Exception)
                {

                }
            }
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, Game));
    }

    public void UploadingHbMoney(int HBMoney)
    {
        // Sends only the Diamond field through WXSetHBMoneyUp. UpGuidin and UploadingGameData use
        // the same request with other bodies, and none of the three sets a completion callback.
        var Upload = HttpPostListConfig.WXSetHBMoneyUp;
        JsonData jsonData = new JsonData()
        {
            ["Diamond"] = HBMoney
        };
        Debug.Log(jsonData.ToJson());
        Debug.Log("上传红包数据");
        Upload.content = jsonData.ToJson();
        StartCoroutine(HttpRank(null, Upload));
    }


    /// <summary>
    /// Uploads GuideIndex alone; WXSion treats a stored GuideIndex of 1 as a finished guide, so
    /// sending 1 is what marks completion.
    /// </summary>
    public void UpGuidin(int index)
    {
        Debug.Log(string.Format("上传新手引导的数据::{0}", index));
        var Upload = HttpPostListConfig.WXSetHBMoneyUp;
        JsonData jsonData = new JsonData()
        {
            ["GuideIndex"] = index,
        };
        Upload.content = jsonData.ToJson();
        StartCoroutine(HttpRank(null, Upload));
    }

    /// <summary>
    /// Sends the caller-built JsonData unchanged as the body of the shared upload request.
    /// </summary>
    public void UploadingGameData(JsonData data)
    {
        Debug.Log("上传数据::" + data.ToJson());
        var Upload = HttpPostListConfig.WXSetHBMoneyUp;

        Upload.content = data.ToJson();
        StartCoroutine(HttpRank(null, Upload));
    }

    public void UploadingGameData()
    {
        // Pushes a local snapshot using the keys WXSion reads back from game_data: Level as a
        // string from LevelGrade, Diamond from HbMoney and Life from WithdrawNum.
        JsonData jsonData = new JsonData()
        {

            ["Level"] = GameDataManager.Get.GameDataModel.LevelGrade.ToString(),
            ["Diamond"] = GameDataManager.Get.HbMoney,
            ["Life"] = GameDataManager.Get.GameDataModel.WithdrawNum,

        };
        UploadingGameData(jsonData);

    }



    public void GetGameData(System.Action<string> action)
    {
        // action gets the raw response text, unparsed; assigning OnCompleted replaces whatever
        // callback this HttpControl held before.
        var Game = HttpPostListConfig.GetGameData;

        Game.incident.OnCompleted = action;

        StartCoroutine(HttpTool.Get.HttpRank(null, Game));
    }

    /// <summary>  微信支付 </summary>
    /// <param name="fee">   支付金额(单位：分) </param>
    public void WXPay(int fee, System.Action<int> succeedaction = null)
    {
        var Pay = HttpPostListConfig.WXPay;
        JsonData jsonData = new JsonData()
        {
            ["appid"] = "WECHAT_APP_ID",
            ["pay_order_no"] = string.Format("JFMNQ{0}{1}", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds), UnityEngine.Random.Range(0, 99)),
            ["fee"] = fee,
            ["desc"] = Application.productName,
        };
        Pay.content = jsonData.ToJson();
        Pay.incident.OnCompleted = (s) =>
        {
            JsonData result = JsonMapper.ToObject(s);
            // Only the message "ok" counts as success, and the original fee is handed to
            // succeedaction; any other message is shown as a tooltip.
            if (result["message"].ToString() == "ok")
            {
                succeedaction?.Invoke(fee);

            }
            else
            {
                Tooltip.ShowTooltip(result["message"].ToString());
            }
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, Pay));
    }

    /// <summary>  体现列表 </summary>
    public void WXQuery(System.Action<List<query>> action = null)
    {
        // The list is filled inside the callback and reaches action only when message is "ok"; for
        // any other message action is never called and totalMoney is left as it was.
        List<query> Queries = new List<query>();
        var query = HttpPostListConfig.WXquery;
        query.incident.OnCompleted = (s) =>
        {
            float money = 0;
            JsonData jsonData = JsonMapper.ToObject(s);
            if (jsonData["message"].ToString() != "ok")
            {
                return;
            }
            for (int i = 0; i < jsonData["data"]["list"].Count; i++)
            {
                Queries.Add(new query
                {
                    fee = int.Parse(jsonData["data"]["list"][i]["fee"].ToString()),
                    time_fmt = jsonData["data"]["list"][i]["time_fmt"].ToString()
                });
                // money is the sum of every fee in the list; for example, fees 100 and 250 give a
                // totalMoney of 350, which is saved before action runs.
                money += float.Parse(jsonData["data"]["list"][i]["fee"].ToString());
            }
            GameDataManager.Get.GameDataModel.totalMoney = money;
            JsonTool.Save(GameDataManager.Get.GameDataModel);
            action?.Invoke(Queries);
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, query));
    }
    public void WXGetIcon(string url, System.Action<Texture> action = null)
    {
        // Each call builds its own HttpControl from the URL instead of using a configured request,
        // and the downloaded texture goes straight to action.
        HttpControl WxIConh = new HttpControl(url);
        StartCoroutine(WxIConh.GetIcon(t => { action?.Invoke(t); }));
    }

    /// <summary> 微信登入 </summary>
    /// <param name="code"> </param>
    public void WXSion(string code, System.Action action = null)
    {
        // The login body carries the app id, the authorization code passed in and a fixed os value
        // of android.
        JsonData jsonData = new JsonData();
        jsonData["appid"] = "WECHAT_APP_ID";
        jsonData["code"] = code;
        jsonData["os"] = "android";


        var Login = HttpPostListConfig.WXLoin;
        Login.content = jsonData.ToJson();
        Login.incident.OnCompleted = (string data) =>
        {
            JsonData result = JsonMapper.ToObject(data);
            // Any message other than "ok" is shown as a tooltip and nothing is stored; action is
            // not called either.
            if (result["message"].ToString() != "ok")
            {
                Tooltip.ShowTooltip(result["message"].ToString());
                return;
            }
            // From here the callback copies server values into GameDataModel; a parse failure
            // before the CreateTime try block aborts the rest, including the saves, the upload and
            // action.
            GameDataManager.Get.isone = true;

            GameDataManager.Get.GameDataModel.Token = result["data"]["token"].ToString();
            GameDataManager.Get.GameDataModel.WxName = result["data"]["nickname"].ToString();
            GameDataManager.Get.GameDataModel.WxIconUrl = result["data"]["avatar"].ToString();
            Debug.Log("登入后获取的关卡::::" + result["data"]["game_data"]["Level"].ToString());
            Debug.Log("登入后获取的钱::::" + result["data"]["game_data"]["Diamond"].ToString());
            // Life holds the total withdrawal count and WithdrawalCntToday holds today's count; a
            // GuideIndex equal to 1 marks the guide as done, and any other number marks it as not
            // done.
            GameDataManager.Get.GameDataModel.WithdrawNum = int.Parse(result["data"]["game_data"]["Life"].ToString());
            GameDataManager.Get.GameDataModel.DayWithdrawNum = int.Parse(result["data"]["game_data"]["WithdrawalCntToday"].ToString());
            Debug.Log("今日体现次数" + GameDataManager.Get.GameDataModel.DayWithdrawNum.ToString());
            Debug.Log("总共提现次数++++++++++" + GameDataManager.Get.GameDataModel.WithdrawNum.ToString());
            GameDataManager.Get.GameDataModel.IsFinishGuide = int.Parse(result["data"]["game_data"]["GuideIndex"].ToString()) == 1;
            Debug.Log("是否已经完成了 新手引导--" + GameDataManager.Get.GameDataModel.IsFinishGuide.ToString());
            try
            {
                Debug.Log("dSZFAJSFLKASJFLASJLJ" + result["data"]["game_data"]["CreateTime"].ToString());
                Debug.Log("dSZFAJSFLKASJFLASJLJ" + long.Parse(result["data"]["game_data"]["CreateTime"].ToString()));
                // createDay is the whole number of days since registration, truncated; for
                // example, 2.7 days gives 2. A failure here is only logged, and both values keep
                // what they held before.
                GameManager.createDateTime = ConvertLongToDateTime(long.Parse(result["data"]["game_data"]["CreateTime"].ToString()));
                var days = System.DateTime.Now.Subtract(ConvertLongToDateTime(long.Parse(result["data"]["game_data"]["CreateTime"].ToString()))).TotalDays;
                Debug.Log("dSZFAJSFLKASJFLASJLJ" + days.ToString());
                GameManager.createDay = (int)days;
                Debug.Log(string.Format("已经注册了{0}天", GameManager.createDay));
            }
            catch (Exception e)
            {
                Debug.Log("获取注册时间失败\n" + e.Message);
            }
            InitConfigTool.Init(typeof(InitGameDataAttribute), result["data"]["game_data"]);


            // From this point keys are read relative to data, so game_data is reached as
            // result["game_data"].
            result = result["data"];

            GameDataManager.Get.GameDataModel.csjCbk = int.Parse(result["video_times_csj_cb"].ToString());


            // AdSunNum is the sum of seven video_times_* counters, while video_times_csj_cb is
            // stored separately and left out; for example, counts 3, 0, 2, 1, 0, 0, 0 give 6.
            // PostVerify computes the same sum.
            GameDataManager.Get.GameDataModel.AdSunNum = int.Parse(result["video_times_csj"].ToString()) +
                int.Parse(result["video_times_ylb"].ToString()) +
                int.Parse(result["video_times_ylh"].ToString()) +
                int.Parse(result["video_times_ks"].ToString()) +
                int.Parse(result["video_times_sig"].ToString()) +
                int.Parse(result["video_times_oneway"].ToString()) +
                int.Parse(result["video_times_klevin"].ToString());



            Debug.Log("PostVerify:总共观看广告次数" + GameDataManager.Get.GameDataModel.AdSunNum.ToString());

            // Diamond is compared as text: "0" marks a new user and keeps the local HbMoney, while
            // any other value replaces HbMoney with the server balance.
            if (result["game_data"]["Diamond"].ToString() != "0")
            {
                GameDataManager.Get.HbMoney = int.Parse(result["game_data"]["Diamond"].ToString());

                GameDataManager.Get.GameDataModel.IsOldUser = int.Parse(result["game_data"]["HasWithdrawal"].ToString()) == 1 ? true : false;
                // In this branch IsOldUser ends up decided by whether game_data Level is a
                // non-empty string, because this check runs after the HasWithdrawal assignment.
                if (!string.IsNullOrEmpty(result["game_data"]["Level"].ToString()))
                {
                    GameDataManager.Get.GameDataModel.IsOldUser = true;
                    Debug.Log("不是空");
                }
                else
                {
                    GameDataManager.Get.GameDataModel.IsOldUser = false;
                    Debug.Log("是空");
                }
                JsonTool.Save(GameDataManager.Get.GameDataModel);
                // Both branches upload the local snapshot back to the server right after login.
                UploadingGameData();
            }
            else
            {
                GameDataManager.Get.GameDataModel.IsOldUser = false;
                UploadingGameData();
            }
            Debug.Log(string.Format("{0}  是不是老用户啊", GameDataManager.Get.GameDataModel.IsOldUser));
            JsonTool.Save(GameDataManager.Get.GameDataModel);
            // The avatar download, the withdrawal query and the Android SNCCLOGIN call all start
            // after the save; action runs without waiting for the avatar or the query to finish.
            WXGetIcon(GameDataManager.Get.GameDataModel.WxIconUrl, t =>
            {
                GameDataManager.Get.WxIcon = t;
                refreshWxData?.Invoke(GameDataManager.Get.GameDataModel.WxName, GameDataManager.Get.WxIcon);
            });
            WXQuery();
            Tool.GetActivity().Call("SNCCLOGIN");

            action?.Invoke();
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, Login));
    }




    /// <summary>
    /// Read again from HttpPostListConfig on every access.
    /// </summary>
    HttpControl GetgameData => HttpPostListConfig.GetGameData;

    #region 老Http方法（方便修改）

    private DateTime ConvertLongToDateTime(long timeStamp)
    {
        // The epoch is passed through TimeZone.CurrentTimeZone.ToLocalTime, so the result is in
        // local time and can be subtracted from DateTime.Now.
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10,000,000, the number of ticks in one
        // second; for example, 86400 becomes 864000000000 ticks, exactly one day after the epoch.
        // Values above about 922 billion seconds no longer fit a long, so long.Parse throws, and
        // callers catch that.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dateTimeStart.Add(toNow);
    }

    /// <summary>
    /// 获取全部登入游戏数据
    /// </summary>
    public void GetGameData()
    {
        // The two try blocks are independent, so a bad CreateTime still lets the sign-in fields
        // load; either failure is only logged.
        var Getgame = GetgameData;
        Getgame.incident.OnCompleted = (string data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            try
            {
                GameManager.createDateTime = ConvertLongToDateTime(long.Parse(jsonData["data"]["CreateTime"].ToString()));
                Debug.Log("dSZFAJSFLKASJFLASJLJ" + jsonData["data"]["CreateTime"].ToString());
                Debug.Log("dSZFAJSFLKASJFLASJLJ" + long.Parse(jsonData["data"]["CreateTime"].ToString()));
                var days = System.DateTime.Now.Subtract(ConvertLongToDateTime(long.Parse(jsonData["data"]["CreateTime"].ToString()))).TotalDays;
                Debug.Log("dSZFAJSFLKASJFLASJLJ" + days.ToString());
                GameManager.createDay = (int)days;
                Debug.Log(string.Format("已经注册了{0}天", GameManager.createDay));
            }
            catch (Exception e)
            {
                Debug.Log("获取注册时间失败\n" + e.Message);
            }
            try
            {
                // SignLastTime is kept as the raw long and SignNum as the count of sign-in days.
                ContinuousSignIn.LateSignTimeLong = long.Parse(jsonData["data"]["SignLastTime"].ToString());
                ContinuousSignIn.SignDay = int.Parse(jsonData["data"]["SignNum"].ToString());
                Debug.Log(string.Format("签到{0}天-----上次签到时间{1}", ContinuousSignIn.SignDay, ContinuousSignIn.LateSignTimeLong));

            }
            catch (Exception e)
            {
                Debug.Log("获取签到信息失败\n" + e.Message);
            }
            // Runs after both blocks, whether or not they succeeded.
            InitConfigTool.Init(typeof(InitGameDataAttribute), jsonData["data"]);
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, Getgame));
    }
    /// <summary>
    /// 获取钻石数量
    /// </summary>
    public void GetHbMoney(Action<int> action = null)
    {

        // action gets the parsed Diamond value; an empty or non-numeric value, or a failed lookup,
        // ends in the empty catch and action is not called.
        var diamondPost = GetgameData;
        diamondPost.incident.OnCompleted = (string data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            try
            {
                if (jsonData["data"]["Diamond"].ToString() != "" && jsonData["data"]["Diamond"].ToString() != "")
                {
                    action?.Invoke(int.Parse(jsonData["data"]["Diamond"].ToString()));
                }
            }
            catch (System.Exception)
            {
            }
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, diamondPost));
    }

    public void RefreshWebData(Action action = null)
    {
        // Loads the per-network ad settings from the game config and always calls action at the
        // end.
        var GameConfig = HttpPostListConfig.GetGameConfigData;//获取游戏配置数据

        GameConfig.incident.OnCompleted = (data) =>
        {
            Debug.Log("获网络数据" + data);
            JsonData jsonData = JsonMapper.ToObject(data);
            Debug.Log("获网络数据" + jsonData["status"]);

            // Here success means message "ok", not status 1 as in RefreshApk and
            // RefreshReStartApp.
            if (jsonData["message"].ToString() == "ok")
            {
                jsonData = jsonData["data"];
                // Each *Rank value is passed one lower, so a configured ttRank of 1 arrives as 0.
                // All three setters take the same eight prefixes in the same order: tt, wn, gdt,
                // ks, sig, ow, kv, topon.
                AdManager.Get.SetRank(int.Parse(jsonData["ttRank"].ToString()) - 1,
                    int.Parse(jsonData["wnRank"].ToString()) - 1,
                    int.Parse(jsonData["gdtRank"].ToString()) - 1,
                    int.Parse(jsonData["ksRank"].ToString()) - 1,
                    int.Parse(jsonData["sigRank"].ToString()) - 1,
                    int.Parse(jsonData["owRank"].ToString()) - 1,
                    int.Parse(jsonData["kvRank"].ToString()) - 1,
                    int.Parse(jsonData["toponRank"].ToString()) - 1
                    );
                AdManager.Get.SetEachNum(int.Parse(jsonData["ttNum"].ToString())
                    , int.Parse(jsonData["wnNum"].ToString())
                    , int.Parse(jsonData["gdtNum"].ToString())
                    , int.Parse(jsonData["ksNum"].ToString())
                    , int.Parse(jsonData["sigNum"].ToString())
                    , int.Parse(jsonData["owNum"].ToString())
                    , int.Parse(jsonData["kvNum"].ToString())
                    , int.Parse(jsonData["toponNum"].ToString())
                    );
                AdManager.Get.SetMaxTime(int.Parse(jsonData["ttTime"].ToString())
                    , int.Parse(jsonData["wnTime"].ToString())
                    , int.Parse(jsonData["gdtTime"].ToString())
                    , int.Parse(jsonData["ksTime"].ToString())
                    , int.Parse(jsonData["sigTime"].ToString())
                    , int.Parse(jsonData["owTime"].ToString())
                    , int.Parse(jsonData["kvTime"].ToString())
                    , int.Parse(jsonData["toponTime"].ToString())
                    );
                try
                {
                    // MaxHbMoney comes from jfCoin; a missing or non-numeric value keeps the
                    // previous MaxHbMoney.
                    GameDataManager.Get.MaxHbMoney = int.Parse(jsonData["jfCoin"].ToString());
                }
                catch (Exception)
                {

                }
            }

            // Runs even when message is not "ok", but not when one of the unguarded parses above
            // throws.
            action?.Invoke();
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, GameConfig));
    }

    public void RefreshWebDownLoadTaskData()
    {
        var GameConfig = HttpPostListConfig.GetGameConfigData;//获取游戏配置数据

        // Each key is applied only when its entry is not null. Only some steps have their own try,
        // so a parse error in any other step ends the callback there, and InitConfigTool.Init at
        // the end is skipped.
        GameConfig.incident.OnCompleted = (data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            if (jsonData["message"].ToString() == "ok")
            {
                jsonData = jsonData["data"];

                if (jsonData["downTask"] != null)
                {
                    // downTask holds three 0/1 flags joined by '-'; for example, "1-0-1" enables
                    // the first and third. A value with fewer than three parts throws.
                    string[] sings = (jsonData["downTask"].ToString().Split('-'));
                    AdManager.Get.IsCsjDownLoadTaskCanShow = int.Parse(sings[0]) == 1;
                    AdManager.Get.IsYlbDownLoadTaskCanShow = int.Parse(sings[1]) == 1;
                    AdManager.Get.IsOneWayDownLoadTaskCanShow = int.Parse(sings[2]) == 1;
                }
                if (jsonData["coinFactor"] != null)
                {
                    // Both factors are clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
                    GameManager.coinFactor = Mathf.Clamp(float.Parse(jsonData["coinFactor"].ToString()), 0, 1);
                }
                if (jsonData["coinFactor50"] != null)
                {
                    GameManager.coinFactor50 = Mathf.Clamp(float.Parse(jsonData["coinFactor50"].ToString()), 0, 1);
                }
                try
                {
                    if (jsonData["coinFactorsZu"] != null)
                    {
                        // coinFactorsZu is a list of day:factor,factor50 entries joined by '-',
                        // with spaces removed first; for example, "3:0.8,0.5-7:0.6,0.4" gives the
                        // default entry plus entries for day 3 and day 7.
                        string[] sings = (jsonData["coinFactorsZu"].ToString().Replace(" ", "").Split('-'));
                        // The list always starts from a default entry with day -1 and both factors
                        // at 1.
                        GameManager.CoinFactorZu = new List<GameManager.CoinFactor>() { new GameManager.CoinFactor() { day = -1, coinFactor = 1, coinFactor50 = 1 } };
                        for (int i = 0; i < sings.Length; i++)
                        {
                            string[] subStrings = sings[i].Split(':');
                            // An entry with a negative day clears everything collected so far,
                            // including the default entry, before that entry is added.
                            if (int.Parse(subStrings[0]) < 0)
                            {
                                GameManager.CoinFactorZu = new List<GameManager.CoinFactor>();
                            }
                            // Parsed with InvariantCulture, so the decimal separator is always '.'
                            // whatever the device locale.
                            GameManager.CoinFactorZu.Add(new GameManager.CoinFactor() { day = int.Parse(subStrings[0]), coinFactor = float.Parse(subStrings[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture), coinFactor50 = float.Parse(subStrings[1].Split(',')[1], System.Globalization.CultureInfo.InvariantCulture) });
                        }
                        GameManager.CoinFactorZu.ForEach(x => { Debug.Log("关卡系数配置" + x.ToString()); });
                    }
                }
                catch (Exception)
                {
                    // Any malformed entry throws away the whole parsed list and restores just the
                    // default entry.
                    GameManager.CoinFactorZu = new List<GameManager.CoinFactor>() { new GameManager.CoinFactor() { day = -1, coinFactor = 1, coinFactor50 = 1 } };
                    Debug.Log("关卡系数配置解析失败");
                }
                if (jsonData["adUp"] != null)
                {
                    AdManager.Get.adUp = int.Parse(jsonData["adUp"].ToString()) == 1;//是否开启提拉
                    Debug.Log(AdManager.Get.adUp ? "开启了 提拉" : "关闭了  提拉");
                }
                if (jsonData["kvInter"] != null)
                {
                    AdManager.Get.kvInter = int.Parse(jsonData["kvInter"].ToString());//口袋获取广告间隔时间
                }

                if (jsonData["adFeed"] != null)
                {
                    AdManager.Get.adFeed = int.Parse(jsonData["adFeed"].ToString()) == 1;
                    // When ContinuousClickHB.ins exists it is shown or hidden at once to match
                    // adFeed; otherwise only the flag changes.
                    if (ContinuousClickHB.ins != null)
                    {
                        ContinuousClickHB.ins.SetActive(AdManager.Get.adFeed);
                    }
                }
                if (jsonData["adFeedNum"] != null)
                {
                    AdManager.Get.adFeedNum = int.Parse(jsonData["adFeedNum"].ToString());
                }

                if (jsonData["levelFactor"] != null)
                {
                    // levelFactor is '_'-joined, and values get keys counting down from the count
                    // plus one; for example, "5_3_2" gives {4:5, 3:3, 2:2}.
                    string[] y = jsonData["levelFactor"].ToString().Split('_');
                    if (y.Length > 0)
                    {
                        // Split always returns at least one element, so the dictionary is always
                        // replaced, and an empty string then fails int.Parse.
                        GameDataManager.Get.AwardMultiplicityConfig = new Dictionary<int, int>() { };
                    }
                    for (int i = 0; i < y.Length; i++)
                    {
                        GameDataManager.Get.AwardMultiplicityConfig.Add(y.Length + 1 - i, int.Parse(y[i]));
                    }
                }
                if (jsonData["coin5_20"] != null)
                {
                    string[] m = jsonData["coin5_20"].ToString().Split('_');
                    // coin5_20, coin20_50 and coin50 each hold two '_'-separated floats and go to
                    // SetDiamondAward with tiers 3, 2 and 1; nothing happens while GameManager.Ins
                    // is null.
                    GameManager.Ins?.SetDiamondAward(3, float.Parse(m[0]), float.Parse(m[1]));
                }
                if (jsonData["coin20_50"] != null)
                {
                    string[] m = jsonData["coin20_50"].ToString().Split('_');
                    GameManager.Ins?.SetDiamondAward(2, float.Parse(m[0]), float.Parse(m[1]));
                }
                if (jsonData["coin50"] != null)
                {
                    string[] m = jsonData["coin50"].ToString().Split('_');
                    GameManager.Ins?.SetDiamondAward(1, float.Parse(m[0]), float.Parse(m[1]));
                }
                if (jsonData["kvTimeMax1"] != null)
                {
                    // kvTimeMax1 feeds ykyInsMaxNum, while kvTimeMax below feeds ykyRewardMaxNum.
                    var y = int.Parse(jsonData["kvTimeMax1"].ToString());
                    GameDataManager.Get.ykyInsMaxNum = y;
                }
                if (jsonData["kvTimeMax"] != null)
                {
                    var y = int.Parse(jsonData["kvTimeMax"].ToString());
                    GameDataManager.Get.ykyRewardMaxNum = y;
                }
                if (jsonData["BubbleMax"] != null)
                {
                    GameDataManager.Get.BubbleEveryDayMaxNum = int.Parse(jsonData["BubbleMax"].ToString());

                }
                if (jsonData["adsnytime"] != null)
                {
                    GameManager.AdsnyTime = float.Parse(jsonData["adsnytime"].ToString());
                }
                try
                {
                    if (jsonData["RewardVideoPosIds"] != null)
                    {
                        // The '_'-separated ids replace the whole list in their original order.
                        string[] x = jsonData["RewardVideoPosIds"].ToString().Split('_');
                        if (x.Length > 0)
                        {
                            AdConfig.Csj.Hui_RewardVideoPosIds = new List<string>();
                        }
                        for (int i = 0; i < x.Length; i++)
                        {
                            AdConfig.Csj.Hui_RewardVideoPosIds.Add(x[i]);
                        }
                    }
                }
                catch (Exception)
                {
                    // On a parse failure the list falls back to three fixed ids.
                    AdConfig.Csj.Hui_RewardVideoPosIds = new List<string>() { "REWARD_VIDEO_POS_ID_1", "REWARD_VIDEO_POS_ID_2", "REWARD_VIDEO_POS_ID_3" };
                }
                try
                {
                    // The four day limits share one try, so the first bad value leaves that limit
                    // and every later one unchanged.
                    if (jsonData["oldFeeDayMax"] != null)
                    {
                        AdConfig.oldFeeDayMax = int.Parse(jsonData["oldFeeDayMax"].ToString());
                    }
                    if (jsonData["oldIntDayMax"] != null)
                    {
                        AdConfig.oldIntDayMax = int.Parse(jsonData["oldIntDayMax"].ToString());
                    }
                    if (jsonData["newFeeDayMax"] != null)
                    {
                        AdConfig.newFeeDayMax = int.Parse(jsonData["newFeeDayMax"].ToString());
                    }
                    if (jsonData["newIntDayMax"] != null)
                    {
                        AdConfig.newIntDayMax = int.Parse(jsonData["newIntDayMax"].ToString());
                    }
                }
                catch (Exception)
                {

                }
                try
                {
                    // On failure the error is logged and the previous lastDayOffWithdraw stays.
                    GameManager.lastDayOffWithdraw = int.Parse(jsonData["lastDayOffWithdraw"].ToString());
                }
                catch (Exception)
                {
                    Debug.LogError("多少天后关闭提现功能 配置获取失败");
                }

                try
                {
                    // Falls back to 3 when the value is missing or not numeric.
                    ATSDKManager.KuaishouDel = int.Parse(jsonData["KuaishouDel"].ToString());
                    Debug.Log("快手信息流页面延迟点击 配置获取成功----" + ATSDKManager.KuaishouDel.ToString());
                }
                catch (Exception)
                {
                    ATSDKManager.KuaishouDel = 3;
                    Debug.LogError("快手信息流页面延迟点击 配置获取失败");
                }

                // Runs last, with the whole data object.
                InitConfigTool.Init(typeof(InitConfigAttribute), jsonData);
            }
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, GameConfig));
    }

    /// <summary>
    /// 上传广告看完次数--用来统计每日看广告的次数
    /// </summary>
    /// <param name="advKing"></param>
    public void PostVerify(int advKing)
    {
        var upPassport = HttpPostListConfig.PostUpVerify;
        // advKing is remapped to ad_platform: values above 4 drop by one, values up to 4 rise by
        // one, and 4 itself becomes 7; for example, 2 gives 3, 4 gives 7 and 6 gives 5.
        int platform = 0;
        if (advKing > 4)
        {
            platform = advKing - 1;
        }
        else
        {
            platform = advKing + 1;
        }
        if (advKing == 4)
        {
            platform = 7;
        }

        JsonData jsonData = new JsonData()
        {
            ["passport"] = Passport,
            ["ad_platform"] = platform,
            ["appid"] = "WECHAT_APP_ID"
        };
        upPassport.content = jsonData.ToJson();
        upPassport.incident.OnCompleted = (s) =>
        {
            JsonData result = JsonMapper.ToObject(s);
            // On status 1 the counters, the daily cap and the saved model are refreshed, then
            // RefreshAdNumView is raised with the new total.
            if (int.Parse(result["status"].ToString()) == 1)
            {
                result = result["data"];
                GameDataManager.Get.GameDataModel.csjCbk = int.Parse(result["video_times_csj_cb"].ToString());

                GameDataManager.Get.GameDataModel.AdSunNum = int.Parse(result["video_times_csj"].ToString()) +
                    int.Parse(result["video_times_ylb"].ToString()) +
                    int.Parse(result["video_times_ylh"].ToString()) +
                    int.Parse(result["video_times_ks"].ToString()) +
                    int.Parse(result["video_times_sig"].ToString())+
                    int.Parse(result["video_times_oneway"].ToString()) +
                    int.Parse(result["video_times_klevin"].ToString());
                Debug.Log("PostVerify:总共观看广告次数" + GameDataManager.Get.GameDataModel.AdSunNum.ToString());
                Debug.Log("PostVerify:总共观看广告次数" + GameDataManager.Get.GameDataModel.AdSunNum.ToString());
                Debug.Log("这次看的广告ID" + platform.ToString()+ "令牌返回数据"+s);

                // The server's max_verifies_per_day replaces GameManager's daily ad cap on every
                // successful upload.
                GameManager.EveryDayMaxAdNum = int.Parse(result["max_verifies_per_day"].ToString());
                JsonTool.Save(GameDataManager.Get.GameDataModel);
                RefreshAdNumView?.Invoke(GameDataManager.Get.GameDataModel.AdSunNum);
                Debug.Log("上传成功");
            }
            else
            {
                Debug.Log("上传令牌失败：" + JsonMapper.ToObject(s)["message"].ToString());
            }
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, upPassport));
    }
    /// <summary>
    /// 获取令牌
    /// </summary>
    public void GetPassportNow()
    {
        // With no login token no passport request is made, so Passport keeps its current value.
        if (string.IsNullOrEmpty(GameDataManager.Get.GameDataModel.Token))
        {
            return;
        }
        var OpenRequest = HttpPostListConfig.Passport;
        JsonData jsonData = new JsonData();
        jsonData["expire_in"] = 18;
        OpenRequest.content = jsonData.ToJson();
        OpenRequest.incident.OnCompleted = (data) =>
        {
            JsonData result = JsonMapper.ToObject(data);
            if (result["status"].ToString() == "1")
            {

                // Passport is replaced only when status is "1" and the returned passport is a
                // non-empty string.
                if (result["data"]["passport"].ToString() != "" && result["data"]["passport"].ToString() != "")
                {
                    int sign = int.Parse(result["status"].ToString());
                    if (sign == 1)
                    {
                        Passport = result["data"]["passport"].ToString();
                        Debug.Log("获取到的令牌");
                    }
                    if (sign >= 400)
                    {
                        Debug.Log("你的网络不给力，请重试！");
                    }
                }
            }
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, OpenRequest));
    }
    /// <summary>
    /// 获取当日提现次数
    /// </summary>
    public void GetWxIsWithdrawal(bool isSum = false, Action action = null, bool isreturn = false)
    {
        // DayWithdrawNum always refreshes, and WithdrawNum refreshes only when isSum is true; the
        // model is saved before action runs.
        var Game = HttpPostListConfig.GetGameData;

        Game.incident.OnCompleted = (data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            GameDataManager.Get.GameDataModel.DayWithdrawNum = int.Parse(jsonData["data"]["WithdrawalCntToday"].ToString());
            Debug.Log(GameDataManager.Get.GameDataModel.DayWithdrawNum);
            if (isSum)
            {
                GameDataManager.Get.GameDataModel.WithdrawNum = int.Parse(jsonData["data"]["Life"].ToString());
                Debug.Log("提现总次数" + GameDataManager.Get.GameDataModel.WithdrawNum.ToString());
            }
            JsonTool.Save(GameDataManager.Get.GameDataModel);
            action?.Invoke();
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, Game));
    }

    /// <summary>
    /// 获取总提现次数
    /// </summary>
    public void GetWxWithdrawNum()
    {
        var Game = HttpPostListConfig.GetGameData;

        // Refreshes only the total withdrawal count, from Life, and saves it.
        Game.incident.OnCompleted = (data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            GameDataManager.Get.GameDataModel.WithdrawNum = int.Parse(jsonData["data"]["Life"].ToString());
            Debug.Log("提现总次数" + GameDataManager.Get.GameDataModel.WithdrawNum.ToString());
            JsonTool.Save(GameDataManager.Get.GameDataModel);
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, Game));
    }


    #region 获取新用户

    /// <summary>
    /// 获取登入广告平台的账号
    /// </summary>
    public void AdSLogin()
    {
        // Requests an ad token only when none is stored yet.
        if (string.IsNullOrEmpty(GameDataManager.Get.GameDataModel.AdToken))
        {
            var GetOpenRequest = HttpPostListConfig.NewUser;
            JsonData jsonData = new JsonData()
            {
                ["device_id"] = Tool.GetAppDevice_id(),
                ["channel"] = Tool.GetChannelName(),
            };
            GetOpenRequest.content = jsonData.ToJson();
            GetOpenRequest.incident.OnCompleted = (data) =>
            {
                // Checked again on reply, so a token already stored by an earlier response is
                // never overwritten.
                if (string.IsNullOrEmpty(GameDataManager.Get.GameDataModel.AdToken))
                {
                    JsonData result = JsonMapper.ToObject(data);
                    if (result["status"].ToString() == "1")
                    {
                        Debug.Log("获取到的广告Token");
                        GameDataManager.Get.GameDataModel.AdToken = result["data"]["token"].ToString();
                        JsonTool.Save(GameDataManager.Get.GameDataModel);

                    }
                }
            };
            StartCoroutine(HttpTool.Get.HttpRank(null, GetOpenRequest));
        }
    }

    /// <summary>
    /// 统计广告
    /// </summary>
    public void SendAds()
    {
        var GetOpenRequest = HttpPostListConfig.Incview;
        // Sends the stored AdToken, which AdSLogin fills in.
        GetOpenRequest.content = new JsonData()
        {
            ["token"] = GameDataManager.Get.GameDataModel.AdToken
        }.ToJson();
        Debug.Log("发送广告统计");
        GetOpenRequest.incident.OnCompleted = (data) =>
        {
            Debug.Log("广告统计发送成功");
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, GetOpenRequest));
    }
    #endregion




    #region 推荐位

    public void GetRecommendWebData(Action<RecommendDataModel> action)
    {
        var GetRecommend = HttpPostListConfig.Recommend;

        GetRecommend.incident.OnCompleted = (data) =>
        {
            // The whole response, envelope included, is mapped onto RecommendDataModel by member
            // name.
            var model = JsonMapper.ToObject<RecommendDataModel>(data);
            action?.Invoke(model);
        };
        StartCoroutine(HttpTool.Get.HttpRank(null, GetRecommend));
    }
    #endregion
    #endregion
    public void GetDownLoadTaskConfig()
    {
        // Sets two of the three download-task flags locally with no request;
        // IsOneWayDownLoadTaskCanShow is left as it is.
        AdManager.Get.IsCsjDownLoadTaskCanShow = true;
        AdManager.Get.IsYlbDownLoadTaskCanShow = true;
    }

    #region 头条回调

    /// <summary>
    /// 发送头条统计回调--------用来统计广告成本
    /// </summary>
    public void sendADTT()
    {
        Debug.Log("sendADTT 头条投放回调  ");
        var Game = HttpPostListConfig.sendADTT;
        // Posts the device identifiers from ATSDKAPI together with AppAbbr and the channel name;
        // the reply is only logged.
        JsonData jsonData = new JsonData()
        {
            ["imei"] = ATSDKAPI.IMEI,
            ["oaid"] = ATSDKAPI.OAID,
            ["androidid"] = ATSDKAPI.ANDROID_ID,
            ["app"] = AppAbbr,
            ["channel"] = Tool.GetChannelName(),
        };
        Game.content = jsonData.ToJson();

        Game.incident.OnCompleted = (data) =>
        {
            Debug.Log("看视频统计，头条转化后台  " + data);
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, Game));
    }

    /// <summary>
    /// 发送事件统计给头条
    /// </summary>
    public void sendTTcb(int eventType)
    {
        Debug.Log("sendTTcb 头条投放回调  "+ eventType.ToString() + ":" + ATSDKAPI.OAID);
        var Game = HttpPostListConfig.sendKeyAction;
        // Same payload as sendADTT plus the event number, sent through sendKeyAction instead; the
        // reply is only logged.
        JsonData jsonData = new JsonData()
        {
            ["imei"] = ATSDKAPI.IMEI,
            ["oaid"] = ATSDKAPI.OAID,
            ["androidid"] = ATSDKAPI.ANDROID_ID,
            ["event"] = eventType,
            ["app"] = AppAbbr,
            ["channel"] = Tool.GetChannelName(),
        };
        Game.content = jsonData.ToJson();

        Game.incident.OnCompleted = (data) =>
        {
            Debug.Log("看视频统计，头条转化后台  " + data);
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, Game));
    }
    #endregion

    public void RefreshReStartApp(bool isStart = false)
    {
        var Game = HttpPostListConfig.GetGameConfigData;//获取游戏配置数据

        // Restart state lives in PlayerPrefs under needReStartApp, where 0 or a missing key means
        // no restart has been triggered for the current server flag.
        Game.incident.OnCompleted = (data) =>
        {
            if ((int)LitJson.JsonMapper.ToObject(data)["status"] == 1)
            {
                var jsonData = LitJson.JsonMapper.ToObject(data)["data"];

                try
                {
                    if (int.Parse(jsonData["needReStartApp"].ToString()) == 1)
                    {
                        // At startup with the flag unset, the key is set to 1 silently with no
                        // restart. Otherwise an unset key shows the tooltip, then sets the key and
                        // calls ReStartApp after 2 seconds. Once the key is 1, nothing happens.
                        if (isStart && PlayerPrefs.GetInt("needReStartApp", 0) == 0)
                        {
                            PlayerPrefs.SetInt("needReStartApp", 1);
                        }
                        else
                        {
                            if (PlayerPrefs.GetInt("needReStartApp", 0) == 0)
                            {
                                Tooltip.ShowTooltip("应用需要更新，将在2秒后开始更新");
                                StartCoroutine(Tool.DelayedAction(() =>
                                {
                                    PlayerPrefs.SetInt("needReStartApp", 1);
                                    Tool.GetActivity().Call("ReStartApp");
                                }, 2));
                            }
                        }
                    }
                    else {
                        // A server value other than 1 deletes the key, so a later needReStartApp
                        // of 1 can trigger a restart again.
                        PlayerPrefs.DeleteKey("needReStartApp");
                    }
                }
                catch (System.Exception)
                {

                }
            }
        };

        StartCoroutine(HttpTool.Get.HttpRank(null, Game));
    }

    /// <summary>
    /// One withdrawal record from WXQuery, holding fee as an integer and time_fmt as the server's
    /// text.
    /// </summary>
    public class query
    {
        public int fee;
        public string time_fmt;
    }
}
