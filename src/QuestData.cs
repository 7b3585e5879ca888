/*
 * Plain record of questID, svID and a list of request ints.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestData : BaseVO{

    public int questID;
    public int svID;

    public List<int> requestList;

	public QuestData() { }
}
