using System;
using UnityEngine;

/// <summary>
/// Fraction map.Matrix for all relations
/// </summary>
public class FractionMap : ScriptableObject
{
	private static FractionMap instance;

	public int[,] fractions;

	private FractionMap() { }

	public static FractionMap Instance
	{
		get
		{
			//Try to get from Resources folder
			if (instance == null)
			{
				instance = Resources.Load<FractionMap>("FractionMap");
			}
			//Creates by self if was no resource
			if (instance == null)
			{
				instance = ScriptableObject.CreateInstance<FractionMap>();
			}
			//creates new matrix size of all fractions if it does not have that size
			int count = Enum.GetNames(typeof(NPCFraction)).Length;
			if (instance.fractions == null || instance.fractions.GetLength(0) != count)
			{
				instance.fractions = new int[count, count];
			}

			return instance;
		}
	}
	private void Awake()
	{
	}
	public int GetRelation(NPCFraction a,NPCFraction b)
	{
		return fractions[(int)a, (int)b];
	}
	public void SetRelation(NPCFraction a, NPCFraction b,int relation)
	{
		fractions[(int)a,(int)b]=relation;
	}
}
