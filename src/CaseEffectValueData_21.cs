/*
 * Parses "chance^x", with the chance read as an integer after one '%' is stripped. The second part
 * picks a field: "20%" sets rate to 0.2, while "20" sets value to 20 and leaves rate untouched.
 */
using UnityEngine;
using System.Globalization;

public class CaseEffectValueData_21 : EffectValueData
{
	public int chance;

	public CaseEffectValueData_21 ():base()
	{
	}

	public override void EncodeString (string str)
	{
		string[] temp = str.Split ('^');
		int index = temp [0].IndexOf ('%');
		if (index != -1) {
			temp [0] = temp [0].Remove (index, 1);
		}
		chance = int.Parse (temp [0]);
		index = temp [1].IndexOf ('%');
		if (index != -1) {
			temp [1] = temp [1].Remove (index, 1);
			this.rate = float.Parse (temp [1], CultureInfo.InvariantCulture) * 0.01f;
		} else {
			value = int.Parse (temp [1]);
		}
	}
}
