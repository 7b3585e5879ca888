/*
 * Holds two per-key integer tables: a visitor's highest frequency and longest stay time.
 */
using LitJson;
using System.Collections.Generic;

public class StoreCrowdData:BaseVO
{
	public Dictionary<int,int> crowdFrequency;		//一个顾客出现的最高频率
	public Dictionary<int,int> crowdPassTime;		//停留的最长时间

	public StoreCrowdData()
	{ }
}
