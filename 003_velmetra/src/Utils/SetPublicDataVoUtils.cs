using System;
using velmetra.vo;

namespace velmetra.Utils
{
	//日志公共参数转换类
	public class SetPublicDataVoUtils
	{
		/// <summary>
		/// A new AnalysisPublicDataVo holding every value of PublicDataVo.Instance at the time of
		/// the call, so the JSON of a log shows the shared values as they are then.
		/// </summary>
		public static AnalysisPublicDataVo SetPublicDataVo()
		{
			PublicDataVo data = PublicDataVo.Instance;
			AnalysisPublicDataVo vo = new AnalysisPublicDataVo();
			vo.url = data.url;
			vo.client_id = data.client_id;
			vo.device_id = data.device_id;
			vo.channelSy = data.channelSy;
			vo.response_type = data.response_type;
			vo.redirect_uri = data.redirect_uri;
			vo.display = data.display;
			vo.eventId = data.eventId;
			vo.did = data.did;
			vo.appVersion = data.appVersion;
			vo.sdkVersion = data.sdkVersion;
			vo.uid = data.uid;
			vo.nickname = data.nickname;
			vo.gameId = data.gameId;
			vo.device = data.device;
			vo.deviceType = data.deviceType;
			vo.osVersion = data.osVersion;
			vo.nm = data.nm;
			vo.mno = data.mno;
			vo.serverId = data.serverId;
			vo.areaId = data.areaId;
			vo.screen = data.screen;
			vo.os = data.os;
			vo.mac = data.mac;
			vo.packageType = data.packageType;
			vo.roleLevel = data.roleLevel;
			vo.time = data.time;
			vo.onlineState = data.onlineState;
			vo.ip = data.ip;
			vo.onlineData = data.onlineData;
			vo.eventTime = data.eventTime;
			vo.platformId = data.platformId;
			vo.roleName = data.roleName;
			return vo;
		}
	}
}
