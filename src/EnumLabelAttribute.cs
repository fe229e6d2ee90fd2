/*
 * PropertyAttribute that carries one label string and may be placed on enums and fields.
 */
using System;
using UnityEngine;

[AttributeUsage( AttributeTargets.Enum | AttributeTargets.Field )]
public class EnumLabelAttribute : PropertyAttribute
{
	public string m_label;

	public EnumLabelAttribute( string label )
	{
		m_label = label;
	}
}
