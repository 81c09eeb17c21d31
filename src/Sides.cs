using System;

/// <summary>
/// Sides of an object, as flags so PassThruSides can hold several.
/// </summary>
[Flags]
public enum Sides
{
	None = 0,
	Top = 1,
	Bottom = 2,
	Left = 4,
	Right = 8,
	All = Top | Bottom | Left | Right
}
