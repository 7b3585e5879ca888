/*
 * Holds one level row from JSON. EncodeJson parses each numeric field with int.Parse, so
 * non-integer text throws during the load.
 */
using UnityEngine;
using LitJson;

public class GameLevelVO : BaseVO {

	public int level;
	public int type;
	public int exp;
	public string effect;
	public int rankup;
	public int reward;

	public GameLevelVO()
	{

	}

	override public void EncodeJson (JsonData jsonData)
	{
		id = int.Parse (jsonData ["id"].ToString ());
		level = int.Parse (jsonData ["lv"].ToString ());
		exp = int.Parse (jsonData ["exp"].ToString ());
		type = int.Parse (jsonData ["type"].ToString ());
		// Kept as text. ShowSaleLvUPUI parses it as a supplier id, and ShowFameLvUPUI displays it.
		effect = jsonData ["effect"].ToString ();
		rankup = int.Parse (jsonData ["rankup"].ToString ());
		reward = int.Parse (jsonData ["reward"].ToString ());
	}
}
