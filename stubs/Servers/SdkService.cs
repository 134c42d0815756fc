// Stand-in of the SDK's sign-in, pay and statistics service: the answers, by path, to what
// velmetra.com.Velmetra (003_velmetra/src/com/velmetra.cs) sends, shaped as the views in
// 001_Assets/src/Assets/Scripts/View read them. Accounts, tokens, captchas and QR codes live in
// memory; nothing here depends on the game assembly.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

namespace Servers
{
	public class SdkService
	{
		/// <summary>
		/// Copied from 003_velmetra/src/Constant/ConfigConst.cs (_keyString, ConfigConst.KeyString):
		/// the statistics flag is md5(data + KeyString).
		/// </summary>
		public const string KeyString = "YOUR_KEY_STRING";

		// Codes the views know (ConfigConst.CorrectCode in 001_Assets/src/Assets/Scripts/Const and
		// the table of 001_Assets/src/Assets/Scripts/Utils/ErrorUtils.cs).
		public const int CorrectCode = 300;
		public const int WrongCaptchaCode = 3000;
		public const int NeedCaptchaCode = 3001;
		public const int WrongPasswordCode = 3015;
		public const int PendingCode = 3901;
		public const int RequestFailedCode = 3902;
		public const int LoginAgainCode = 3904;
		public const int QrGoneCode = 3905;
		public const int MissingParameterCode = 3907;
		public const int NameTakenCode = 3908;
		public const int BadNameCode = 3909;
		public const int BadPasswordCode = 3910;

		/// <summary>
		/// The seven statistics logs (the paths of ConfigConst's *LogUrl).
		/// </summary>
		public static readonly string[] StatisticsPaths =
		{
			"/user_login.php",
			"/activity_open.php",
			"/activity_before_login.php",
			"/user_server_login.php",
			"/user_create_role.php",
			"/role_level.php",
			"/user_online.php",
		};

		/// <summary>
		/// After this many failed logins of one account name (or failed registrations from one
		/// device), each further attempt needs a captcha. Default 3, or STANDIN_CAPTCHA_AFTER.
		/// </summary>
		public int CaptchaAfterFailures = 3;

		private class Account
		{
			public string Name;
			public string Password;
			public string Suid;
			public string AutoStr;
		}

		private class Captcha
		{
			public string Id;
			public string Code;
			public string Key;
		}

		private class QrSession
		{
			public string Qauth;
			public string Content;
			public Account ConfirmedBy;
			public bool Used;
		}

		private readonly object _lock = new object();
		private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Account> _byAutoStr = new Dictionary<string, Account>();
		private readonly Dictionary<string, Account> _byToken = new Dictionary<string, Account>();
		private readonly Dictionary<string, int> _failures = new Dictionary<string, int>();
		private readonly Dictionary<string, Captcha> _captchaByKey = new Dictionary<string, Captcha>();
		private readonly Dictionary<string, Captcha> _captchaById = new Dictionary<string, Captcha>();
		private readonly Dictionary<string, QrSession> _qr = new Dictionary<string, QrSession>();
		private readonly List<StatisticsLog> _logs = new List<StatisticsLog>();
		private readonly Dictionary<string, int> _rejects = new Dictionary<string, int>();
		private int _nextSuid = 100001;
		private int _nextOrder = 1;

		public SdkService()
		{
			int after;
			if (int.TryParse(Environment.GetEnvironmentVariable("STANDIN_CAPTCHA_AFTER"), out after))
				CaptchaAfterFailures = after;
		}

		/// <summary>
		/// What each path answers, for the console and for GET /.
		/// </summary>
		public static string Describe(int port)
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("Stand-in of the SDK's sign-in, pay and statistics service on http://127.0.0.1:" + port + "/");
			text.AppendLine("(api.gamesdk.example, api-test.gamesdk.example and pcdcs.gamesdk.example, mapped here by the engine; https becomes http)");
			text.AppendLine("  GET /u/?act=login&username=&password=[&captchaId=&captcha=]   JSON code 300 result{access_token,autoStr,username,suid} | 3001 result{captchaId,captchaUrl} | 3000 | 3015 | 3907");
			text.AppendLine("  GET /u/?act=register&username=&password=[&captchaId=&captcha=]   JSON as login, or 3908 taken, 3909 bad name, 3910 bad password");
			text.AppendLine("  GET /u/?act=captcha&captchaId=[&comeFrom=4]   captcha PNG (refresh: the same code again)");
			text.AppendLine("  GET /u/?act=qrcreate&time=&accept=image   QR PNG (QRCoder) + Set-Cookie: Qauth=...; accept=text: JSON result{qauth,content}");
			text.AppendLine("  GET /u/?act=qrpolling&Qauth=...   JSON 3901 waiting | 300 {access_token,autoStr,username,suid} once confirmed | 3905 gone");
			text.AppendLine("  GET /u/?act=qrclear&Qauth=[Qauth=]...   JSON 300");
			text.AppendLine("  GET /service/user/auto_login/?autoStr=&returnType=json   JSON 300 {access_token,autoStr,username,suid} | 3904");
			text.AppendLine("  GET /page/pay/order/?access_token=&game_id=&server_id=&gold_num=&callback_info=   JSON 300 result{status:unpaid} | 3904");
			foreach (string path in StatisticsPaths)
				text.AppendLine("  GET|POST " + path + "?time=&flag=&data=   \"1\" when flag = md5(data + KeyString), else \"0\"");
			text.AppendLine("Stand-in only:");
			text.AppendLine("  GET /standin/qr/confirm?qauth=...&account=name   confirms a QR code as that account (made if new)");
			text.AppendLine("  GET /standin/captcha?captchaId=|account=|device=   the captcha's code as text");
			text.AppendLine("  GET /standin/logs   JSON of the statistics logs received");
			text.AppendLine("  GET /standin/logs/reject?count=N[&path=/user_online.php]   the next N logs answer \"0\"");
			text.AppendLine("  GET /standin/requests   the requests received (passwords masked)");
			text.AppendLine("  GET /standin/reset   forgets every account, captcha, QR code and log");
			return text.ToString();
		}

		public StandInResponse Handle(StandInRequest request, int port)
		{
			string path = request.Path.ToLowerInvariant();
			if (path.Length > 1 && path.EndsWith("/"))
				path = path.TrimEnd('/');
			if (path.Length == 0)
				path = "/";

			if (Array.IndexOf(StatisticsPaths, path) >= 0)
				return Statistics(path, request);

			switch (path)
			{
				case "/":
					return StandInResponse.Text(Describe(port));
				case "/u":
					return Action(request);
				case "/service/user/auto_login":
					return AutoLogin(request);
				case "/page/pay/order":
					return Pay(request);
				case "/standin/qr/confirm":
					return ConfirmQrRequest(request);
				case "/standin/captcha":
					return CaptchaCodeRequest(request);
				case "/standin/logs":
					return LogsRequest();
				case "/standin/logs/reject":
					return RejectRequest(request);
				case "/standin/reset":
					Reset();
					return StandInResponse.Text("reset");
			}
			return StandInResponse.Text("not served by the stand-in: " + request.Path, 404);
		}

		private StandInResponse Action(StandInRequest request)
		{
			string action = request.Param("act");
			switch (action)
			{
				case "login":
					return Login(request);
				case "register":
					return Register(request);
				case "captcha":
					return CaptchaPng(request);
				case "qrcreate":
					return QrCreate(request);
				case "qrpolling":
					return QrPolling(request);
				case "qrclear":
					return QrClear(request);
			}
			return Reply(MissingParameterCode, "unknown or missing act: " + action, null);
		}

		#region 登录注册
		private StandInResponse Login(StandInRequest request)
		{
			string name = request.Param("username");
			string password = request.Param("password");
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
				return Reply(MissingParameterCode, "username and password are needed", null);

			lock (_lock)
			{
				string key = "login:" + name.ToLowerInvariant();
				StandInResponse captcha = CheckCaptcha(key, request);
				if (captcha != null)
					return captcha;

				Account account;
				if (!_accounts.TryGetValue(name, out account) || account.Password != password)
				{
					Fail(key);
					return Reply(WrongPasswordCode, "wrong account name or password", null);
				}
				Succeed(key);
				return Reply(CorrectCode, "success", SignIn(account));
			}
		}

		private StandInResponse Register(StandInRequest request)
		{
			string name = request.Param("username");
			string password = request.Param("password");
			string device = request.Param("device_id");
			if (string.IsNullOrEmpty(device))
				device = request.Param("did");
			if (string.IsNullOrEmpty(device))
				device = "unknown";

			lock (_lock)
			{
				string key = "register:" + device;
				StandInResponse captcha = CheckCaptcha(key, request);
				if (captcha != null)
					return captcha;

				int code = 0;
				string message = null;
				if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
				{
					code = MissingParameterCode;
					message = "username and password are needed";
				}
				else if (!Regex.IsMatch(name, "^[A-Za-z0-9]{3,20}$"))
				{
					code = BadNameCode;
					message = "the name takes 3 to 20 letters and digits";
				}
				else if (!Regex.IsMatch(password, "^[\\x21-\\x7E]{6,20}$"))
				{
					code = BadPasswordCode;
					message = "the password takes 6 to 20 visible ASCII characters";
				}
				else if (_accounts.ContainsKey(name))
				{
					code = NameTakenCode;
					message = "the name is taken";
				}
				if (code != 0)
				{
					Fail(key);
					return Reply(code, message, null);
				}

				Account account = AddAccount(name, password);
				Succeed(key);
				return Reply(CorrectCode, "success", SignIn(account));
			}
		}

		private StandInResponse AutoLogin(StandInRequest request)
		{
			string autoStr = request.Param("autoStr");
			lock (_lock)
			{
				Account account;
				if (string.IsNullOrEmpty(autoStr) || !_byAutoStr.TryGetValue(autoStr, out account))
					return Reply(LoginAgainCode, "unknown autoStr, sign in again", null);
				return Flat(CorrectCode, "success", SignIn(account));
			}
		}

		private Account AddAccount(string name, string password)
		{
			Account account = new Account
			{
				Name = name,
				Password = password,
				Suid = (_nextSuid++).ToString(),
				AutoStr = RandomHex(16),
			};
			_accounts[name] = account;
			_byAutoStr[account.AutoStr] = account;
			return account;
		}

		/// <summary>
		/// A new access token for the account; the fields LoginView/RegisterView/BarCodeView read.
		/// </summary>
		private JsonData SignIn(Account account)
		{
			string token = RandomHex(16);
			_byToken[token] = account;
			JsonData result = Obj();
			result["access_token"] = token;
			result["autoStr"] = account.AutoStr;
			result["username"] = account.Name;
			result["suid"] = account.Suid;
			return result;
		}

		private void Fail(string key)
		{
			int count;
			_failures.TryGetValue(key, out count);
			_failures[key] = count + 1;
		}

		private void Succeed(string key)
		{
			_failures.Remove(key);
			Captcha captcha;
			if (_captchaByKey.TryGetValue(key, out captcha))
			{
				_captchaByKey.Remove(key);
				_captchaById.Remove(captcha.Id);
			}
		}
		#endregion

		#region 验证码
		/// <summary>
		/// Null when no captcha is needed or the right one came; else 3001 with this key's captcha
		/// (one per account name or device, kept until the next success) or 3000.
		/// </summary>
		private StandInResponse CheckCaptcha(string key, StandInRequest request)
		{
			int failures;
			_failures.TryGetValue(key, out failures);
			if (failures < CaptchaAfterFailures)
				return null;

			Captcha captcha;
			if (!_captchaByKey.TryGetValue(key, out captcha))
			{
				captcha = new Captcha { Id = RandomHex(8), Code = RandomDigits(4), Key = key };
				_captchaByKey[key] = captcha;
				_captchaById[captcha.Id] = captcha;
			}

			string id = request.Param("captchaId");
			if (string.IsNullOrEmpty(id) || id != captcha.Id)
			{
				JsonData result = Obj();
				result["captchaId"] = captcha.Id;
				result["captchaUrl"] = BaseUrl(request) + "/u/?act=captcha&captchaId=" + captcha.Id;
				return Reply(NeedCaptchaCode, "captcha needed", result);
			}
			string typed = request.Param("captcha");
			if (typed == null || !string.Equals(typed.Trim(), captcha.Code, StringComparison.OrdinalIgnoreCase))
				return Reply(WrongCaptchaCode, "wrong captcha", null);
			return null;
		}

		private StandInResponse CaptchaPng(StandInRequest request)
		{
			string id = request.Param("captchaId");
			Captcha captcha;
			lock (_lock)
			{
				if (id == null || !_captchaById.TryGetValue(id, out captcha))
					return StandInResponse.Text("no such captcha: " + id, 404);
			}
			return StandInResponse.Png(CaptchaImage.Render(captcha.Code));
		}

		/// <summary>
		/// The code of a captcha, by its id, or by the account name (login) or device id (register)
		/// it was asked for; null when there is none.
		/// </summary>
		public string GetCaptchaCode(string captchaId = null, string account = null, string device = null)
		{
			lock (_lock)
			{
				Captcha captcha = null;
				if (captchaId != null)
					_captchaById.TryGetValue(captchaId, out captcha);
				else if (account != null)
					_captchaByKey.TryGetValue("login:" + account.ToLowerInvariant(), out captcha);
				else if (device != null)
					_captchaByKey.TryGetValue("register:" + device, out captcha);
				return captcha == null ? null : captcha.Code;
			}
		}

		private StandInResponse CaptchaCodeRequest(StandInRequest request)
		{
			string code = GetCaptchaCode(request.Param("captchaId"), request.Param("account"), request.Param("device"));
			return code == null ? StandInResponse.Text("no such captcha", 404) : StandInResponse.Text(code);
		}
		#endregion

		#region 二维码
		private StandInResponse QrCreate(StandInRequest request)
		{
			QrSession session = new QrSession { Qauth = RandomHex(16) };
			session.Content = BaseUrl(request) + "/standin/qr/confirm?qauth=" + session.Qauth;
			lock (_lock)
				_qr[session.Qauth] = session;

			StandInResponse response;
			if (string.Equals(request.Param("accept"), "text", StringComparison.OrdinalIgnoreCase))
			{
				JsonData result = Obj();
				result["qauth"] = session.Qauth;
				result["content"] = session.Content;
				response = Reply(CorrectCode, "success", result);
			}
			else
			{
				response = StandInResponse.Png(QRCoder.PngByteQRCodeHelper.GetQRCode(session.Content, QRCoder.QRCodeGenerator.ECCLevel.M, 6));
			}
			// Velmetra takes "Qauth=...;" out of this header, so the value must end with ';'.
			response.Headers.Add(new KeyValuePair<string, string>("Set-Cookie", "Qauth=" + session.Qauth + "; path=/"));
			return response;
		}

		private StandInResponse QrPolling(StandInRequest request)
		{
			string qauth = QauthParam(request);
			lock (_lock)
			{
				QrSession session;
				if (qauth == null || !_qr.TryGetValue(qauth, out session) || session.Used)
					return Reply(QrGoneCode, "no such QR code, or it was used or cleared", null);
				if (session.ConfirmedBy == null)
					return Reply(PendingCode, "waiting for the code to be confirmed", null);
				session.Used = true;
				return Flat(CorrectCode, "success", SignIn(session.ConfirmedBy));
			}
		}

		private StandInResponse QrClear(StandInRequest request)
		{
			string qauth = QauthParam(request);
			bool cleared;
			lock (_lock)
				cleared = qauth != null && _qr.Remove(qauth);
			JsonData result = Obj();
			result["cleared"] = cleared;
			return Reply(CorrectCode, "success", result);
		}

		/// <summary>
		/// Confirms a QR code as the named account, made with a random password if new, as the
		/// phone that scanned it would. False when the code is unknown, cleared or used.
		/// </summary>
		public bool ConfirmQr(string qauth, string account)
		{
			qauth = StripQauth(qauth);
			if (string.IsNullOrEmpty(account))
				account = "qruser";
			lock (_lock)
			{
				QrSession session;
				if (qauth == null || !_qr.TryGetValue(qauth, out session) || session.Used)
					return false;
				Account user;
				if (!_accounts.TryGetValue(account, out user))
					user = AddAccount(account, RandomHex(8));
				session.ConfirmedBy = user;
				return true;
			}
		}

		private StandInResponse ConfirmQrRequest(StandInRequest request)
		{
			string account = request.Param("account");
			if (!ConfirmQr(request.Param("qauth") ?? request.Param("Qauth"), account))
				return Reply(QrGoneCode, "no such QR code, or it was used or cleared", null, 404);
			JsonData result = Obj();
			result["username"] = string.IsNullOrEmpty(account) ? "qruser" : account;
			return Reply(CorrectCode, "confirmed", result);
		}

		/// <summary>
		/// QrPolling appends the cookie match "Qauth=..." as it is; QrClear sends it as the value of
		/// "Qauth", so the value may hold the name once more.
		/// </summary>
		private static string QauthParam(StandInRequest request)
		{
			return StripQauth(request.Param("Qauth") ?? request.Param("qauth"));
		}

		private static string StripQauth(string value)
		{
			if (value == null)
				return null;
			while (value.StartsWith("Qauth=", StringComparison.OrdinalIgnoreCase))
				value = value.Substring("Qauth=".Length);
			return value.Length == 0 ? null : value;
		}
		#endregion

		#region 充值
		private StandInResponse Pay(StandInRequest request)
		{
			string token = request.Param("access_token");
			lock (_lock)
			{
				Account account;
				if (string.IsNullOrEmpty(token) || !_byToken.TryGetValue(token, out account))
					return Reply(LoginAgainCode, "unknown access_token, sign in again", null);
				JsonData result = Obj();
				result["order_id"] = "standin-" + (_nextOrder++);
				result["status"] = "unpaid";
				result["paid"] = false;
				result["username"] = account.Name;
				result["game_id"] = request.Param("game_id") ?? "";
				result["server_id"] = request.Param("server_id") ?? "";
				result["gold_num"] = request.Param("gold_num") ?? "";
				result["callback_info"] = request.Param("callback_info") ?? "";
				return Reply(CorrectCode, "unpaid", result);
			}
		}
		#endregion

		#region 统计
		private StandInResponse Statistics(string path, StandInRequest request)
		{
			StatisticsLog log = new StatisticsLog
			{
				Path = path,
				Time = request.Param("time"),
				Flag = request.Param("flag"),
				Data = request.Param("data"),
			};
			log.FlagMatches = log.Data != null && log.Flag != null
				&& string.Equals(log.Flag, Md5Hex(log.Data + KeyString), StringComparison.OrdinalIgnoreCase);
			lock (_lock)
			{
				bool rejected = TakeReject(path) || TakeReject("");
				log.Answer = log.FlagMatches && !rejected ? "1" : "0";
				_logs.Add(log);
			}
			return StandInResponse.Text(log.Answer);
		}

		private bool TakeReject(string path)
		{
			int count;
			if (!_rejects.TryGetValue(path, out count) || count <= 0)
				return false;
			_rejects[path] = count - 1;
			return true;
		}

		/// <summary>
		/// The next count statistics logs (of path, e.g. "/user_online.php", or of any path when
		/// null) answer "0" whatever their flag.
		/// </summary>
		public void RejectNextLogs(int count, string path = null)
		{
			lock (_lock)
				_rejects[path ?? ""] = count;
		}

		public List<StatisticsLog> GetStatisticsLogs()
		{
			lock (_lock)
				return new List<StatisticsLog>(_logs);
		}

		private StandInResponse LogsRequest()
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (StatisticsLog log in GetStatisticsLogs())
			{
				JsonData item = Obj();
				item["path"] = log.Path;
				item["time"] = log.Time;
				item["flag"] = log.Flag;
				item["data"] = log.Data;
				item["flagMatches"] = log.FlagMatches;
				item["answer"] = log.Answer;
				list.Add(item);
			}
			return StandInResponse.Json(list.ToJson());
		}

		private StandInResponse RejectRequest(StandInRequest request)
		{
			int count;
			if (!int.TryParse(request.Param("count"), out count))
				count = 1;
			string path = request.Param("path");
			if (path != null && !path.StartsWith("/"))
				path = "/" + path;
			RejectNextLogs(count, path);
			return StandInResponse.Text("the next " + count + " logs" + (path == null ? "" : " of " + path) + " answer 0");
		}
		#endregion

		/// <summary>
		/// Forgets every account, token, captcha, QR code, failure count and log.
		/// </summary>
		public void Reset()
		{
			lock (_lock)
			{
				_accounts.Clear();
				_byAutoStr.Clear();
				_byToken.Clear();
				_failures.Clear();
				_captchaByKey.Clear();
				_captchaById.Clear();
				_qr.Clear();
				_logs.Clear();
				_rejects.Clear();
			}
		}

		public static string Md5Hex(string text)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}

		/// <summary>
		/// The scheme and host the request came to, for the addresses the service hands out:
		/// "https://api.gamesdk.example" when the host map kept the code's host, else
		/// "http://127.0.0.1:port".
		/// </summary>
		private static string BaseUrl(StandInRequest request)
		{
			string host = request.Host;
			if (string.IsNullOrEmpty(host))
				return "http://127.0.0.1";
			if (host.StartsWith("127.") || host.StartsWith("localhost", StringComparison.OrdinalIgnoreCase) || host.StartsWith("["))
				return "http://" + host;
			return "https://" + host;
		}

		/// <summary>
		/// {"code":..,"msg":..,"result":{..}}: LoginView reads "result" before it looks at the code,
		/// so every answer under /u/ has one.
		/// </summary>
		private static StandInResponse Reply(int code, string message, JsonData result, int status = 200)
		{
			JsonData json = new JsonData();
			json["code"] = code;
			json["msg"] = message;
			json["result"] = result ?? Obj();
			return StandInResponse.Json(json.ToJson(), status);
		}

		/// <summary>
		/// {"code":..,"msg":..,access_token,autoStr,username,suid}: automatic login and QR polling
		/// are read at the top level (LoginView.AutoCallback, BarCodeView.PollingCompleteCallback).
		/// </summary>
		private static StandInResponse Flat(int code, string message, JsonData fields)
		{
			JsonData json = new JsonData();
			json["code"] = code;
			json["msg"] = message;
			foreach (string key in fields.Keys)
				json[key] = fields[key];
			return StandInResponse.Json(json.ToJson());
		}

		private static JsonData Obj()
		{
			JsonData json = new JsonData();
			json.SetJsonType(JsonType.Object);
			return json;
		}

		private static string RandomHex(int bytes)
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
		}

		private static string RandomDigits(int count)
		{
			StringBuilder digits = new StringBuilder();
			for (int i = 0; i < count; i++)
				digits.Append((char)('0' + RandomNumberGenerator.GetInt32(10)));
			return digits.ToString();
		}
	}
}
