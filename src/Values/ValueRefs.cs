/*
 * Concrete ValueRef classes for int, float, string and curve fields; each prefers an assigned
 * asset's value over its constant.
 */
using System;
using UnityEngine;

namespace Values
{
	[Serializable]
	public class IntValueRef : ValueRef<int> { }

	[Serializable]
	public class FloatValueRef : ValueRef<float> { }

	[Serializable]
	public class StringValueRef : ValueRef<string> { }

	[Serializable]
	public class CurveValueRef : ValueRef<AnimationCurve> { }
}
