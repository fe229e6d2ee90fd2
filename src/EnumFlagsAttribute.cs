/*
 * Empty PropertyAttribute that only marks a field and carries no data.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
	public EnumFlagsAttribute()
	{
	}
}
