using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class HBUtils
{
	/// <summary>
	/// Input sensitivity weighing function can be used to correct the bias from
	/// either a digital controller or deal with saddle men.
	/// </summary>
	/// <returns>The sensitivity.</returns>
	/// <param name="nvalue">Unsigned normal input value in [0, 1].</param>
	/// <param name="power">A power in [-1, 1] describing the factor of sensitivity (0 is linear). Negative values are reveresed.</param>
	/// <param name="weight">An optional <c>Less is more</c> scalar weight parameter in [0, 1].</param>
	public static float Sensitivity(float nvalue, float power, float weight = 1.0f)
	{
		float nprimary;
		float sign = Mathf.Sign(nvalue);
		// Magnitude is clamped to [0, 1] and the sign is put back at the end, so inputs in [-1, 1]
		// stay symmetric.
		nvalue = Mathf.Clamp01(Mathf.Abs(nvalue));
		float pvalue = Mathf.Abs(power);
		if (power < 0) // Sigmoid-Like Forward
		{
			// Negative power mirrors the curve: nvalue 0.5 with power -2 gives 1 - 0.25 = 0.75.
			nprimary = 1.0f - Mathf.Pow(1.0f - nvalue, pvalue);
		} 
		else // Log-Like Forward
		{
			// Power 2 gives 0.5 to 0.25; power 0 gives 1 for any input, zero included.
			nprimary = Mathf.Pow(nvalue, pvalue);
		}
		if (!Mathf.Approximately(weight, 1.0f))
		{
			weight = Mathf.Clamp01(weight);
			// Weight blends linear input with the curve: weight 0.5, input 0.5 and curve 0.25 give
			// 0.375.
			nprimary = Mathf.Lerp(nvalue, nprimary, weight);
		}
		return nprimary * sign;
	}
	/// <summary>
	/// Smooths out accelerating objects to its final target.
	/// </summary>
	/// <returns>The resulting speed.</returns>
	/// <param name="newSpeed">The delta-time intermediate speed.</param>
	/// <param name="currSpeed">Current value in (-∞, ∞) domain.</param>
	/// <param name="maxDelta">The maximum movement to be used in a single (delta-time) update. Hard-max or global velocity.</param>
	/// <param name="reverseAdd">If enabled, the <c>inertia</c> effect is stronger than it should be. Speed factor is enforced to 2 *
	/// (<paramref name="newSpeed"/> - <paramref name="currSpeed"/>).</param>
	public static float Inertia(float newSpeed, float currSpeed, float maxDelta, bool reverseAdd = true)
	{
		float dist = newSpeed - currSpeed;
		// Within 0.001 of the target it snaps there, which avoids endless tiny steps.
		if (Mathf.Abs(dist) < 0.001f)
		{
			return newSpeed;
		}
		float factor = 1.0f;
		if (reverseAdd)
		{
			// Any non-zero target doubles the step limit, so with reverseAdd on only a zero target
			// keeps the plain limit.
			if (0.0f != newSpeed || System.Math.Sign(newSpeed) != System.Math.Sign(currSpeed))
			{
				factor = 2;
			}
		}
		// maxDelta 0.5 with factor 2 moves at most 1.0 per call toward newSpeed.
		dist = Mathf.Clamp(dist, -maxDelta * factor, maxDelta * factor);
		return currSpeed + dist;
	}
	/// <summary>
	/// Given <paramref name="from"/> and <paramref name="to"/> vectors in 
	/// euclidean space, this function calculates the angle between the items
	/// in terms of degrees clockwise or counterclockwise.
	/// </summary>
	/// <returns>The angle of displacement between Vectors <paramref name="from"/> and <paramref name="to"/>.</returns>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	public static float Angle2D(Vector2 from, Vector2 to)
	{
		float fromTheta = Mathf.Atan2(from.y, from.x) * Mathf.Rad2Deg;
		float toTheta = Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg;

		// Result is in (-180, 180]; positive means counterclockwise from from to to.
		return Mathf.DeltaAngle(fromTheta, toTheta);
	}
	/// <summary>
	/// This method will take movement from the center of a square and distribute it fairly around a circle perimeter.
	/// Unit circle square projection, defaults input as being on the unit circle.
	/// </summary>
	/// <param name="coords">Coordinates.</param>
	public static Vector2 SquareToCircle(Vector2 coords)
	{
		Vector2 result = coords;
		if (coords.y != 0)
			result.x *= Mathf.Sqrt(1 - coords.y * coords.y * 0.5f);	
		if (coords.x != 0)
			result.y *= Mathf.Sqrt(1 - coords.x * coords.x * 0.5f);
		return result;
	}
	/// <summary>
	/// Generates a single component uniform random vector given a maximum.
	/// </summary>
	/// <returns>The Euclidean vector.</returns>
	/// <param name="max">Maximum absolute magnitude.</param>
	public static Vector3 RandomVector(float max)
	{
		return RandomVector(max, max, max);
	}
	/// <summary>
	/// Generates a three component uniform random vector given three maximums.
	/// </summary>
	/// <returns>The Euclidean vector.</returns>
	/// <param name="xMax">Maximum absolute X-axis magnitude.</param>
	/// <param name="yMax">Maximum absolute Y-axis magnitude.</param>
	/// <param name="zMax">Maximum absolute Z-axis magnitude.</param>
	public static Vector3 RandomVector(float xMax, float yMax, float zMax)
	{
		// Each axis is drawn independently, so the result fills a box, not a sphere.
		return new Vector3(UnityEngine.Random.Range(-xMax, xMax), UnityEngine.Random.Range(-yMax, yMax), UnityEngine.Random.Range(-zMax, zMax));
	}
	/// <summary>
	/// A convenience method for advancing <see cref="IEnumerator" /> coroutines.
	/// </summary>
	/// <returns>The next element in the <paramref name="iter"/>.</returns>
	/// <param name="iter">A reference to the enumerator to advance.</param>
	public static object AdvanceCoroutine(ref IEnumerator iter)
	{
		if (null != iter)
		{
			// Once the enumerator ends the reference is cleared, so later calls return null and do
			// nothing.
			if (iter.MoveNext())
			{
				return iter.Current;
			}
			else
			{
				iter = null;
			}
		}
		return null;
	}
	/// <summary>
	/// Gives a <see cref="GameObject"/> a given layer value recursively (i.e. its child objects).
	/// </summary>
	/// <param name="go">The <see cref="GameObject"/> to modify.</param>
	/// <param name="layer">The new layer.</param>
	public static void SetLayerRecursive(GameObject go, int layer)
	{
		// Only active children are found, since the default GetComponentsInChildren skips inactive
		// objects.
		Transform[] components = go.GetComponentsInChildren<Transform>();
		foreach (var innerTrans in components)
		{
			innerTrans.gameObject.layer = layer;
		}
	}

    public static T[] GetInterfaces<T>(GameObject go) where T : class
    {
        IEnumerable<T> interDeterminer = go.GetComponents<Component>().OfType<T>();
        // Returns null rather than an empty array when no component matches.
        if (interDeterminer.Count() < 1) return null;

        return interDeterminer.ToArray();
    }

/// <summary>
/// Acts as a convenience method for extracting a random element from a collection
/// of generic type T.
/// </summary>
/// <returns>The element.</returns>
/// <param name="set">Set.</param>
/// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T RandomElement<T>(this IEnumerable<T> set)
    {
        // The sequence is enumerated twice; an empty set makes the index invalid and ElementAt
        // throws.
        return set.ElementAt(UnityEngine.Random.Range(0, set.Count()));
    }
	/// <summary>
	/// Populates an array of a given size with an ordered item from the origin onward.
	/// </summary>
	/// <returns>The ordered array.</returns>
	/// <param name="size">Size.</param>
	/// <param name="origin">Origin.</param>
	public static int[] OrderedIndex(this int size, int origin = 0)
	{
		int[] indices = new int[size];
		
		int offset = origin;
		// size 3, origin 5 gives [5, 6, 7]; a negative size throws when the array is created.
		for (int i = 0; i < size; i++)
		{
			indices[i] = offset;
			offset++;
		}
		return indices;
	}
	/// <summary>
	/// Populates an array with random elements.
	/// </summary>
	/// <returns>The shuffled array.</returns>
	/// <param name="set">Set.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T[] Shuffle<T>(this T[] set)
    {
        // The input array is never changed; the shuffled copy is returned.
        T[] sset = set.Clone() as T[];
        T swap;
		int si;
		int count = set.Length;
		for (int i = count - 1; i > 0; i--)
		{
			swap = sset[i];
			// Picks from 0..i only, so every order is equally likely.
			si = UnityEngine.Random.Range(0, i + 1);
			// Swap both references
			sset[i] = sset[si];
			sset[si] = swap;
		}
        return sset;
    }
    public static AndroidJavaObject GetActivity()
    {
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Only valid on Android, where the Unity player class exists.
        return jclass.GetStatic<AndroidJavaObject>("currentActivity");
    }
	public static void FixNGUILabels(string charSet)
	{
		UILabel[] labels = UnityEngine.Object.FindObjectsOfType<UILabel>();
		foreach (UILabel label in labels)
		{
			if (null != label.bitmapFont) 
			{
				// Bitmap labels fill their dynamic font at the font's own size; others use the
				// label's size and style.
				label.bitmapFont.dynamicFont.RequestCharactersInTexture(charSet, label.bitmapFont.dynamicFont.fontSize, label.bitmapFont.dynamicFontStyle);
			}
			else
			{
				label.trueTypeFont.RequestCharactersInTexture(charSet, label.fontSize, label.fontStyle);
			}
		}
	}
}
