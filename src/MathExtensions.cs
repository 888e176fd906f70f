/*
 * Float helpers: tolerance comparison, linear range mapping, and normally distributed random
 * integers.
 */
using UnityEngine;

public static class MathExtensions
{
	public static bool AlmostEquals(this float a, float b, float epsilon = 0.0001f)
	{
		return Mathf.Abs(a - b) <= epsilon;
	}

	/// <summary>
	/// Maps linearly without clamping: 5 in 0..10 to 0..100 gives 50; a zero-width old range
	/// returns newMin.
	/// </summary>
	public static float ConvertValueToNewRange(this float value, float oldMin, float oldMax, float newMin, float newMax)
	{
		float oldRange = oldMax - oldMin;
		if (oldRange == 0.0f)
		{
			return newMin;
		}

		return (((value - oldMin) * (newMax - newMin)) / oldRange) + newMin;
	}

	public static int GetRandomIntWithNormalDistribution(int mean, int standardDeviation)
	{
		// Clamping u1 avoids Log(0) and caps the result within about 4.29 standard deviations of
		// the mean.
		double u1 = System.Math.Max(Random.value, 0.0001f);
		double u2 = Random.value;
		double standardNormal = System.Math.Sqrt(-2.0 * System.Math.Log(u1)) * System.Math.Sin(2.0 * System.Math.PI * u2);

		return (int)System.Math.Round(mean + (standardDeviation * standardNormal));
	}
}
