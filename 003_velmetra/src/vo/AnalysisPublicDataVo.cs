/*
 * Holds one analytics log record as string properties, each a plain get/set over a private backing
 * field. Nothing is computed or checked: a setter stores the value as given, and the getter
 * returns it unchanged. Every backing field starts as an empty string, so a property that was
 * never set reads as "" rather than null. The 33 property names match the public field names of
 * PublicDataVo one for one, so code that copies between the two can pair members by name.
 */
using System;

namespace velmetra.vo
{
    public class AnalysisPublicDataVo
    {
        // 日志必传参数
        public String url
        {
            get { return _url; }
            // Assigning null replaces the empty default, so after url = null the getter returns
            // null; every property here behaves the same way.
            set { _url = value; }
        }

        /// <summary>
        /// Backed by _clientIdValue, not by a field named after the property; nickname and time
        /// also use differently named fields, so a rename has to check both names.
        /// </summary>
        public String client_id
        {
            get { return _clientIdValue; }
            set { _clientIdValue = value; }
        }
        public String device_id
        {
            get { return _deviceIdValue; }
            set { _deviceIdValue = value; }
        }
        public String channelSy
        {
            get { return _channelSy; }
            set { _channelSy = value; }
        }
        public String response_type
        {
            get { return _responseTypeValue; }
            set { _responseTypeValue = value; }
        }
        public String redirect_uri
        {
            get { return _redirectUriValue; }
            set { _redirectUriValue = value; }
        }
        public String display
        {
            get { return _displayValue; }
            set { _displayValue = value; }
        }
        public String did
        {
            get { return _did; }
            set { _did = value; }
        }
        public String appVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }
        public String sdkVersion
        {
            get { return _sdkVersion; }
            set { _sdkVersion = value; }
        }
        public String device
        {
            get { return _device; }
            set { _device = value; }
        }
        public String osVersion
        {
            get { return _osVersion; }
            set { _osVersion = value; }
        }
        /// <summary>
        /// 运营商
        /// </summary>
        public String nm
        {
            get { return _nm; }
            set { _nm = value; }
        }
        /// <summary>
        /// Has its own backing field, separate from nm, so setting one leaves the other unchanged.
        /// </summary>
        public String mno
        {
            get { return _mno; }
            set { _mno = value; }
        }
        public String serverId
        {
            get{ return _serverId; }
            set { _serverId = value; }
        }
        public String areaId
        {
            get { return _areaId; }
            set { _areaId = value; }
        }
        public String screen
        {
            get { return _screen; }
            set { _screen = value; }
        }
        public String os
        {
            get { return _os; }
            set { _os = value; }
        }
        public String mac
        {
            get { return _mac; }
            set { _mac = value; }
        }
        public String packageType
        {
            get { return _packageTypeValue; }
            set { _packageTypeValue = value; }
        }
        // 日志必传参数

        public String eventId
        {
            get { return _eventId; }
            set { _eventId = value;}
        }
        public String uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
        public String nickname
        {
            get { return _nickName; }
            set { _nickName = value; }
        }
        public String gameId
        {
            get { return _gameId; }
            set { _gameId = value; }
        }
        public String deviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }
        /// <summary>
        /// The level is kept as text, so a value like "12" is stored as given and no numeric range
        /// is checked.
        /// </summary>
        public String roleLevel
        {
            get { return _roleLevel; }
            set { _roleLevel = value; }
        }
        /// <summary>
        /// Stored in _timeStamp as a plain string; the class does not parse it or relate it to
        /// eventTime, so the two can hold different formats.
        /// </summary>
        public String time
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        public String onlineState
        {
            get { return _onlineState; }
            set { _onlineState = value; }
        }
        public String ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        /// <summary>
        /// onlineData and onlineState are independent strings, and setting one does not update the
        /// other.
        /// </summary>
        public String onlineData
        {
            get { return _onlineData; }
            set { _onlineData = value; }
        }
        public String eventTime
        {
            get { return _eventTime; }
            set { _eventTime = value; }
        }
        public String platformId
        {
            get { return _platformId; }
            set { _platformId = value; }
        }
        public String roleName
        {
            get { return _roleName; }
            set { _roleName = value; }
        }
        /// <summary>
        /// These empty-string initializers run before any constructor body, so each field is "" on
        /// a new instance until its setter is called.
        /// </summary>
        private String _url="";
        private String _clientIdValue = "";
        private String _deviceIdValue = "";
        private String _channelSy = "";
        private String _responseTypeValue = "";
        private String _redirectUriValue = "";
        private String _displayValue = "";
        private String _eventId = "";
        private String _did = "";
        private String _appVersion = "";
        private String _sdkVersion = "";
        private String _uid = "";
        private String _nickName = "";
        private String _gameId = "";
        private String _device = "";
        private String _deviceType = "";
        private String _osVersion = "";
        private String _nm = "";
        private String _mno = "";
        private String _serverId = "";
        private String _areaId = "";
        private String _screen = "";
        private String _os = "";
        private String _mac = "";
        private String _packageTypeValue = "";
        private String _roleLevel = "";
        private String _timeStamp = "";
        private String _onlineState = "";
        private String _ip = "";
        private String _onlineData = "";
        private String _eventTime = "";
        private String _platformId = "";
        /// <summary>
        /// Backing field for roleName, the last property; any new property needs its own field here
        /// with an empty default so that reads on a new instance stay non-null.
        /// </summary>
        private String _roleName = "";
    }
}
