// Stand-in of the SDK's sign-in, pay and statistics service: one statistics log as the service
// received and answered it.
namespace Servers
{
	public class StatisticsLog
	{
		/// <summary>The log's path, e.g. "/user_online.php".</summary>
		public string Path;
		public string Time;
		public string Flag;
		/// <summary>The "data" parameter as received: the JSON of the SDK's public data.</summary>
		public string Data;
		/// <summary>True when Flag is the md5 of Data followed by the key string.</summary>
		public bool FlagMatches;
		/// <summary>"1" or "0", as answered.</summary>
		public string Answer;
	}
}
