/*
 * Shuffles a list in place with the Fisher–Yates swap, using a new Random on each call.
 */
using System;
using System.Collections.Generic;

namespace Gem2Go
{
	public static class Extensions
	{
		public static void Shuffle<T>(this IList<T> list)
		{
			Random rng = new Random();
			int n = list.Count;
			// Lists with zero or one element are left unchanged.
			while (n > 1)
			{
				n--;
				int k = rng.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
