/*
 * Contract for a named record: typed key/value Add overloads plus access to the collected data as
 * a dictionary.
 */
using System.Collections.Generic;
namespace ValviLix.Analytics
{
	public interface IAnalyticsRecord
	{
		string RecordName { get; set; }
		void Add(string key, string value);
		void Add(string key, int value);
		void Add(string key, double value);
		void Add(string key, float value);
		void Add(string key, long value);
		Dictionary<string, object> GetData ();
	}
}
