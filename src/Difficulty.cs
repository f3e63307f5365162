/*
 * Maps the global CurrentMode to per-mode tuning values: two multipliers that move in opposite
 * directions, a slider position and a display color. Any mode not listed falls back to the Realman
 * values.
 */
using UnityEngine;

class Difficulty
{
	public static DifficultyMode CurrentMode = DifficultyMode.Schoolboy;

	/// <summary>
	/// The easiest mode gives 2.0 and the hardest 0.5, the reverse of Multiplier.
	/// </summary>
	public static float DamageMultiplier
	{
		get
		{
			switch (CurrentMode)
			{
			case DifficultyMode.Dumbass: return 2.0f;
			case DifficultyMode.Schoolboy: return 1.5f;
			case DifficultyMode.Realman: return 1.0f;
			case DifficultyMode.Manwithnolife: return 0.5f;
			default: return 1.0f;
			}
		}
	}
	
	public static float Multiplier
	{
		get
		{
			switch (CurrentMode)
			{
			case DifficultyMode.Dumbass: return 0.25f;
			case DifficultyMode.Schoolboy: return 0.5f;
			case DifficultyMode.Realman: return 1.0f;
			case DifficultyMode.Manwithnolife: return 2.0f;
			default: return 1.0f;
			}
		}
	}
	
	public static float SliderValue
	{
		get
		{
			switch (CurrentMode)
			{
			case DifficultyMode.Dumbass: return 0f;
			case DifficultyMode.Schoolboy: return 0.5f;
			case DifficultyMode.Realman: return 1f;
			// Realman and Manwithnolife both sit at 1, the end of the slider.
			case DifficultyMode.Manwithnolife: return 1f;
			default: return 1.0f;
			}
		}
	}
	
	public static Color ModeColor
	{
		get
		{
			switch (CurrentMode)
			{
			case DifficultyMode.Dumbass: return new Color(1.0f,1.0f,1.0f);
			case DifficultyMode.Schoolboy: return new Color(0.1f,1f,0.1f);
			case DifficultyMode.Realman: return new Color(104.0f/255.0f,193.0f/255.0f,226.0f/255.0f);
			case DifficultyMode.Manwithnolife: return new Color(1f,0f,0f);
			default: return new Color(104.0f/255.0f,193.0f/255.0f,226.0f/255.0f);
			}
		}
	}
}
