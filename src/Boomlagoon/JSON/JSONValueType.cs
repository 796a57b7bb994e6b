using System;

namespace Boomlagoon.JSON {
	// Defines what value type has a JSONValue.
	public enum JSONValueType {
		/// <summary>
		/// String is 0, so default(JSONValueType) is String, not Null.
		/// </summary>
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}

}//namespace
