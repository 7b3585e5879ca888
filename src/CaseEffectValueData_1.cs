/*
 * Parses a "num^value" string, so "3^50" sets num 3 and value 50. A missing second part or a
 * non-integer throws.
 */
using System;

public class CaseEffectValueData_1 : EffectValueData
{
    public int num;

    public CaseEffectValueData_1() : base()
    {
    }

    public override void EncodeString(string str)
    {
        string[] array = str.Split(new char[]
        {
            '^'
        });
        this.num = int.Parse(array[0]);
        this.value = int.Parse(array[1]);
    }
}
