/*
 * Adds up damage by name; a repeated name adds to its total, and getRecord returns the live
 * dictionary itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageRecord {
	private Dictionary<string, float> record;
	public string Killer = string.Empty;
	private int totalDamageDealt = 0;

	public DamageRecord () {
		record = new Dictionary<string, float>();
	}

	public void addDamage(string name, float damage){
		if(record.ContainsKey(name)){
			record[name] += damage;
		}else{
			record.Add(name, damage);
		}
	}

	public Dictionary<string, float> getRecord(){
		return record;
	}
}
