using System.Collections.Generic;
using Newtonsoft.Json;

namespace ValviLix.Analytics
{
	/// <summary>
	/// One line of JSON per record, holding its name and data; whole numbers come back as long
	/// and fractions as double.
	/// </summary>
	public class JsonAnalyticsRecordSerializer : IAnalyticsRecordSerializer
	{
		// Strings that look like dates stay strings.
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		public string Serialize (IAnalyticsRecord record)
		{
			return JsonConvert.SerializeObject (new { name = record.RecordName, data = record.GetData () });
		}

		public IAnalyticsRecord Deserialize (string record)
		{
			var parsed = JsonConvert.DeserializeAnonymousType (record, new { name = "", data = new Dictionary<string, object> () }, settings);
			return new AnalyticsRecord (parsed.name) { Data = parsed.data };
		}
	}
}
