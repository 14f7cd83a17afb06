// Stand-in for the game's server (找茬我最强's back end): a small HttpListener server on 127.0.0.1
// answering every endpoint of the client's HttpPostListConfig in the shapes HttpTool parses
// ({"status":1,"message":"ok","data":...}), keeping what it is sent in memory per user, plus the
// time address (a Date header and the sysTime2 JSON) and the WeChat avatars it hands out.
// Its clock is the machine's plus ClockOffset (GAME_SERVER_TIME sets where it starts); its accounts
// are kept in AccountsFile when one is given (the host gives one beside the save folder).
// WXPay is the WeChat pay-out: it answers unpaid unless a test sets PayOutAllowed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class StandInServer : IDisposable
    {
        public const int DefaultPort = 8765;

        /// <summary>One player (a WeChat account) and what the game has sent for them.</summary>
        public class User
        {
            public string OpenId, Token, NickName;
            public DateTime CreateTime;
            /// <summary>Uploaded game data (Level, Diamond = 红包币, Life = withdrawals, GuideIndex, SignNum, SignLastTime, ...).</summary>
            public JObject GameData = new JObject { ["Level"] = "", ["Diamond"] = 0, ["Life"] = 0, ["GuideIndex"] = 0, ["SignNum"] = 0, ["SignLastTime"] = 0 };
            /// <summary>Verified rewarded ads per network since the last pay-out.</summary>
            public Dictionary<string, int> VideoTimes = Networks.Values.ToDictionary(n => n, n => 0);
            /// <summary>Verified 穿山甲 videos whose reward callback reached the server, all time.</summary>
            public int CsjCallbacks;
            public List<DateTime> Verifies = new List<DateTime>();
            public Dictionary<string, DateTime> Passports = new Dictionary<string, DateTime>();
            public List<Withdrawal> Withdrawals = new List<Withdrawal>();
        }

        public class Withdrawal
        {
            public string OrderNo;
            public int Fee;   // 分
            public DateTime Time;
        }

        /// <summary>ad_platform numbers as PostVerify sends them.</summary>
        static readonly Dictionary<int, string> Networks = new Dictionary<int, string>
        {
            { 1, "csj" }, { 2, "ylb" }, { 3, "ylh" }, { 4, "ks" }, { 5, "klevin" }, { 6, "oneway" }, { 7, "sig" },
        };

        readonly object gate = new object();
        HttpListener listener;

        public int Port { get; private set; }

        /// <summary>Test switch: only when set does WXPay pay out.</summary>
        public bool PayOutAllowed { get; set; }

        /// <summary>Added to the machine's clock for every time the server tells or keeps.</summary>
        public TimeSpan ClockOffset { get; set; }

        public DateTime Now => DateTime.Now + ClockOffset;

        /// <summary>Where the accounts (users with their tokens and withdrawals, ad accounts) are kept across runs; null: in memory only.</summary>
        public string AccountsFile { get; set; }

        /// <summary>The game config GetGameConfigData serves; tests may change any key.</summary>
        public JObject Config { get; } = JObject.Parse(DefaultConfig);

        /// <summary>App versions that must update first, joined by '_' (empty: none).</summary>
        public string NeedVersions
        {
            get => (string)Config["needVersions"];
            set => Config["needVersions"] = value ?? "";
        }

        public List<User> Users { get; } = new List<User>();
        /// <summary>Ad-platform accounts by device id (NewUser).</summary>
        public Dictionary<string, string> AdAccounts { get; } = new Dictionary<string, string>();
        /// <summary>Ad impressions by ad-platform token (Incview).</summary>
        public Dictionary<string, int> Impressions { get; } = new Dictionary<string, int>();
        /// <summary>Conversion reports (sendADTT, sendKeyAction) as sent.</summary>
        public List<JObject> Reports { get; } = new List<JObject>();

        public static int PortFromEnvironment()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            return Uri.TryCreate(server, UriKind.Absolute, out Uri uri) ? uri.Port : DefaultPort;
        }

        /// <summary>The clock starts at GAME_SERVER_TIME (e.g. "2026-12-10 23:59:00") when that is set.</summary>
        public void StartClockFromEnvironment()
        {
            string start = Environment.GetEnvironmentVariable("GAME_SERVER_TIME");
            if (!string.IsNullOrEmpty(start))
            {
                ClockOffset = DateTime.Parse(start, CultureInfo.InvariantCulture) - DateTime.Now;
            }
        }

        public void Start(int port = DefaultPort)
        {
            if (File.Exists(AccountsFile))
            {
                JsonConvert.PopulateObject(File.ReadAllText(AccountsFile), this);
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        public void Dispose() => Stop();

        async Task Loop()
        {
            var l = listener;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await l.GetContextAsync();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                lock (gate)
                {
                    try
                    {
                        Handle(ctx);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("GameServer: " + e.Message);
                        ctx.Response.Abort();
                    }
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            JObject content = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            string site = req.Url.GetLeftPart(UriPartial.Authority);
            string path = req.Url.AbsolutePath;
            ctx.Response.Headers["Date"] = Now.ToUniversalTime().ToString("r");

            if (path == "/getSysTime.do")
            {
                Reply(ctx, 200, new JObject { ["sysTime2"] = Now.ToString("yyyy-MM-dd HH:mm:ss"), ["sysTime1"] = Now.ToString("yyyyMMddHHmmss") });
                return;
            }
            if (path.StartsWith("/avatar/"))
            {
                ctx.Response.ContentType = "image/png";
                byte[] png = Avatar(path.Substring(8));
                ctx.Response.OutputStream.Write(png, 0, png.Length);
                ctx.Response.Close();
                return;
            }

            User user = Users.FirstOrDefault(u => !string.IsNullOrEmpty(u.Token) && u.Token == req.Headers["Authorization"]);
            JObject answer;
            switch (path)
            {
                case "/api/config":
                    var config = (JObject)Config.DeepClone();
                    config["zcwzqDownLoadUrl"] = site + config["zcwzqDownLoadUrl"];
                    answer = Ok(config);
                    break;
                case "/api/recommend":
                    answer = Ok(Config["recommend"]);
                    break;
                case "/api/wx/login":
                    answer = Login(content, site);
                    break;
                case "/api/ad/newuser":
                    string device = (string)content["device_id"] ?? "";
                    if (!AdAccounts.ContainsKey(device))
                    {
                        AdAccounts[device] = Guid.NewGuid().ToString("N");
                    }
                    answer = Ok(new JObject { ["token"] = AdAccounts[device] });
                    break;
                case "/api/ad/incview":
                    string adToken = (string)content["token"] ?? "";
                    Impressions[adToken] = Impressions.TryGetValue(adToken, out int n) ? n + 1 : 1;
                    answer = Ok(null);
                    break;
                case "/api/tt/ad":
                case "/api/tt/keyaction":
                    content["path"] = path;
                    Reports.Add(content);
                    answer = Ok(null);
                    break;
                case "/api/game/data":
                case "/api/game/upload":
                case "/api/wx/pay":
                case "/api/wx/query":
                case "/api/ad/passport":
                case "/api/ad/verify":
                    if (user == null)
                    {
                        Reply(ctx, 401, Fail("请先登录"));
                        return;
                    }
                    answer = ForUser(user, path, content);
                    break;
                default:
                    Reply(ctx, 404, Fail("not found"));
                    return;
            }
            if (AccountsFile != null)
            {
                File.WriteAllText(AccountsFile, JsonConvert.SerializeObject(new { Users, AdAccounts }, Formatting.Indented));
            }
            Reply(ctx, 200, answer);
        }

        JObject ForUser(User user, string path, JObject content)
        {
            switch (path)
            {
                case "/api/game/data":
                    return Ok(GameData(user));
                case "/api/game/upload":
                    foreach (var p in content.Properties())
                    {
                        user.GameData[p.Name] = p.Value;
                    }
                    return Ok(null);
                case "/api/ad/passport":
                    string passport = Guid.NewGuid().ToString("N");
                    int minutes = (int?)content["expire_in"] ?? 18;   // 有效期（分钟）
                    user.Passports[passport] = Now.AddMinutes(minutes);
                    return Ok(new JObject { ["passport"] = passport, ["expire_in"] = minutes });
                case "/api/ad/verify":
                    string given = (string)content["passport"] ?? "";
                    if (!user.Passports.TryGetValue(given, out DateTime expiry) || expiry < Now)
                    {
                        return Fail("令牌无效或已过期");
                    }
                    if (!Networks.TryGetValue((int?)content["ad_platform"] ?? 0, out string network))
                    {
                        return Fail("未知的广告平台");
                    }
                    if (user.Verifies.Count(t => t.Date == Now.Date) >= (int)Config["maxVerifiesPerDay"])
                    {
                        return Fail("今日观看次数已达上限");
                    }
                    user.Verifies.Add(Now);
                    user.VideoTimes[network]++;
                    if (network == "csj")
                    {
                        user.CsjCallbacks++;
                    }
                    var counts = VideoTimes(user);
                    counts["max_verifies_per_day"] = Config["maxVerifiesPerDay"];
                    return Ok(counts);
                case "/api/wx/pay":
                    if (!PayOutAllowed)
                    {
                        return Fail("打款未成功，请稍后再试");
                    }
                    var w = new Withdrawal { OrderNo = (string)content["pay_order_no"], Fee = (int?)content["fee"] ?? 0, Time = Now };
                    user.Withdrawals.Add(w);
                    foreach (string key in user.VideoTimes.Keys.ToList())
                    {
                        user.VideoTimes[key] = 0;
                    }
                    return Ok(new JObject { ["pay_order_no"] = w.OrderNo, ["fee"] = w.Fee });
                default: // "/api/wx/query"
                    var list = new JArray(user.Withdrawals.Select(x => new JObject
                    {
                        ["pay_order_no"] = x.OrderNo,
                        ["fee"] = x.Fee,
                        ["time_fmt"] = x.Time.ToString("yyyy-MM-dd HH:mm:ss"),
                    }));
                    return Ok(new JObject { ["list"] = list });
            }
        }

        /// <summary>WeChat login: the code's account (the part before '.') is found or made.</summary>
        JObject Login(JObject content, string site)
        {
            string code = (string)content["code"] ?? "";
            string openId = code.Split('.')[0];
            if (openId.Length == 0)
            {
                return Fail("code无效");
            }
            User user = Users.FirstOrDefault(u => u.OpenId == openId);
            if (user == null)
            {
                user = new User { OpenId = openId, CreateTime = Now, NickName = "微信用户" + openId.Substring(0, Math.Min(4, openId.Length)) };
                Users.Add(user);
            }
            user.Token = Guid.NewGuid().ToString("N");
            var data = VideoTimes(user);
            data["token"] = user.Token;
            data["nickname"] = user.NickName;
            data["avatar"] = $"{site}/avatar/{openId}.png";
            data["game_data"] = GameData(user);
            return Ok(data);
        }

        JObject GameData(User user)
        {
            var data = (JObject)user.GameData.DeepClone();
            data["CreateTime"] = new DateTimeOffset(user.CreateTime).ToUnixTimeSeconds();
            data["WithdrawalCntToday"] = user.Withdrawals.Count(w => w.Time.Date == Now.Date);
            data["HasWithdrawal"] = user.Withdrawals.Count > 0 ? 1 : 0;
            return data;
        }

        static JObject VideoTimes(User user)
        {
            var data = new JObject();
            foreach (var pair in user.VideoTimes)
            {
                data["video_times_" + pair.Key] = pair.Value;
            }
            data["video_times_csj_cb"] = user.CsjCallbacks;
            return data;
        }

        static JObject Ok(JToken data) => new JObject { ["status"] = 1, ["message"] = "ok", ["data"] = data };

        static JObject Fail(string message) => new JObject { ["status"] = 0, ["message"] = message, ["data"] = null };

        static void Reply(HttpListenerContext ctx, int status, JObject answer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>A 64×64 PNG in a colour of the account's own.</summary>
        static byte[] Avatar(string name)
        {
            const int size = 64;
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            uint hash = Crc32(bytes, 0, bytes.Length);
            var raw = new MemoryStream();
            for (int y = 0; y < size; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < size; x++)
                {
                    raw.WriteByte((byte)(hash >> 16));
                    raw.WriteByte((byte)(hash >> 8));
                    raw.WriteByte((byte)hash);
                }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, size, 0, 0, 0, size, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var chunk = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 0);
            data.CopyTo(chunk, 4);
            BigEndian(s, (uint)data.Length);
            s.Write(chunk, 0, chunk.Length);
            BigEndian(s, Crc32(chunk, 0, chunk.Length));
        }

        static void BigEndian(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        static uint Crc32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }

        /// <summary>
        /// The game config: ad network ranks (higher shows first), request counts and their time
        /// windows (seconds), 红包币 cap, download tasks (穿山甲-优量宝-OneWay), coin factors by days
        /// since sign-up ("day:前50关,后50关"), award ranges, ad caps per day, the forced update.
        /// </summary>
        const string DefaultConfig = @"{
            ""ttRank"": 8, ""wnRank"": 2, ""gdtRank"": 6, ""ksRank"": 7, ""sigRank"": 5, ""owRank"": 1, ""kvRank"": 4, ""toponRank"": 3,
            ""ttNum"": 3, ""wnNum"": 1, ""gdtNum"": 2, ""ksNum"": 2, ""sigNum"": 1, ""owNum"": 1, ""kvNum"": 1, ""toponNum"": 2,
            ""ttTime"": 1800, ""wnTime"": 1800, ""gdtTime"": 1800, ""ksTime"": 1800, ""sigTime"": 1800, ""owTime"": 1800, ""kvTime"": 1800, ""toponTime"": 1800,
            ""jfCoin"": 1000000,
            ""downTask"": ""1-0-0"",
            ""coinFactor"": 1, ""coinFactor50"": 0.8,
            ""coinFactorsZu"": ""0:1,0.8-7:0.8,0.6-30:0.5,0.4"",
            ""adUp"": 1, ""kvInter"": 30, ""adFeed"": 1, ""adFeedNum"": 10,
            ""levelFactor"": ""5_10_25_60"",
            ""coin5_20"": ""30_32"", ""coin20_50"": ""25_27"", ""coin50"": ""22_24"",
            ""kvTimeMax1"": 10, ""kvTimeMax"": 10, ""BubbleMax"": 20, ""adsnytime"": 14,
            ""RewardVideoPosIds"": ""945000001_945000002_945000003"",
            ""oldFeeDayMax"": 30, ""oldIntDayMax"": 20, ""newFeeDayMax"": 50, ""newIntDayMax"": 30,
            ""lastDayOffWithdraw"": 45,
            ""KuaishouDel"": 3,
            ""AdupConfig"": ""20-0.7-0.6-1"",
            ""SignAdNum"": 10,
            ""maxVerifiesPerDay"": 35,
            ""needVersions"": """",
            ""zcwzqDownLoadUrl"": ""/download/zcwzq.apk"",
            ""needReStartApp"": 0,
            ""recommend"": []
        }";
    }
}
