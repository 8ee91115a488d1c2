/*
 * Holds one named analytics event as a string-keyed dictionary of values. Every typed Add overload
 * goes through one helper that keeps the first value stored for a key.
 */
using System;
using System.Collections.Generic;


namespace  ValviLix.Analytics
{
	public class AnalyticsRecord: IAnalyticsRecord
	{
		public Dictionary<string, object> Data = new Dictionary<string, object>();

		public AnalyticsRecord (string name)
		{
			RecordName = name;
		}

		public string RecordName
		{
			get;
			set;
		}


		public void Add(string key, string value)
		{
			AddToDictionary (key, value);
		}

		public void Add(string key, int value)
		{
			AddToDictionary (key, value);
		}

		public void Add(string key, double value)
		{
			AddToDictionary (key, value);
		}

		public void Add(string key, float value)
		{
			AddToDictionary (key, value);
		}



		public void Add(string key, long value)
		{
			AddToDictionary (key, value);
		}


		/// <summary>
		/// Dictionary.Add throws ArgumentException on a duplicate key, and ArgumentNullException (a
		/// subclass) on a null key. Both are swallowed, so a repeated key keeps its first value and
		/// a null key is ignored.
		/// </summary>
		private void AddToDictionary(string key, object value)
		{
			try{
				Data.Add (key, value);
			}catch (ArgumentException) {
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy.
		/// </summary>
		public Dictionary<string, object> GetData()
		{
			return Data;
		}
	}
}
