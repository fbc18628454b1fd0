/*
 * Extension that treats a null list and an empty list alike, returning true for both.
 */
using System.Collections.Generic;

namespace ObneDex.Helper
{
    public static class ListHelper
    {
		public static bool IsNullOrEmpty<T>(this List<T> list)
		{
			return list == null || list.Count == 0;
		}
	}
}
