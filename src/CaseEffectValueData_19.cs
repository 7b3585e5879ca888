/*
 * Parses "chance^rate", where each part may carry one '%' that is stripped. "30%^15%" gives chance
 * 30 and rate 0.15. The rate is read with the invariant culture, so a dot is always the decimal
 * separator.
 */
using UnityEngine;
using System.Globalization;

public class CaseEffectValueData_19 : EffectValueData
{
	public int chance;

	public CaseEffectValueData_19 ():base()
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
		}
		this.rate = float.Parse (temp [1], CultureInfo.InvariantCulture) * 0.01f;
	}
}
