/*
 * Holds the string IDs of the visitors carried by one bus.
 */
using System.Collections.Generic;
using UnityEngine;

public class FairVisitorBusEntityData:BaseVO
{
	public List<string> visitor;             	//客人ID集合
	
	public FairVisitorBusEntityData():base(){}
}
