/*
 * Holds an integer range parsed from "min^max", such as "5^8", and draws random values from it.
 */
using UnityEngine;

public class CaseEffectValueData_4 : EffectValueData
{
	public int value1;

	public int value2;

	public CaseEffectValueData_4 ():base()
	{
	}

	public override void EncodeString (string str)
	{
		string[] temp = str.Split ('^');
		this.value1 = int.Parse (temp [0]);
		this.value2 = int.Parse (temp [1]);
	}

	/// <summary>
	/// Unity's integer Random.Range excludes its upper bound, so the +1 makes value2 reachable:
	/// "5^8" yields 5 through 8.
	/// </summary>
	public int GetRandomValue(){
		return Random.Range (value1, value2 + 1);
	}
}
