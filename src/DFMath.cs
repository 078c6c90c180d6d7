/*
 * Returns a random ordering of every integer from min to max inclusive, built by drawing and
 * removing remaining values one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class DFMath
{
	public static int[] GetShuffle(int min, int max)
	{
		int range = max - min + 1;
		int[] data = new int[range];

		List<int> tmp = new List<int>();
		
		for (int i = min; i<= max; i++)
		{
			tmp.Add(i);
		}
		
		for (int i = 0; i < range; i++)
		{
			int index = Random.Range (0, tmp.Count);
			data[i] = tmp[index];
			tmp.RemoveAt(index);
		}
		
		return data;
	}
}
