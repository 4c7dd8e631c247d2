/*
 * Numbers the kinds of JSON value from 1 to 9 as binary tags.
 */
using System;

namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
		LongValue = 8,
		Null = 9,
	}
}
