using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Urverden.Data;
using LitJson;



//these are the sets of words that
//will be used to create names... they are in a JSON file
public class Culture
{
	public static Culture fromFile(string jsonfile)
	{
		// The JSON field names must match the public fields below for JsonMapper to fill them.
		var json = Utils.LoadJsonFromFile(jsonfile);
		return JsonMapper.ToObject<Culture>(json);
		
	}
	static string UppercaseFirst(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return string.Empty;
		}
		// Only the first character is uppercased; the rest of the joined prefix and suffix stays
		// as written in the JSON.
		return char.ToUpper(s[0]) + s.Substring(1);
	}
	
	public string createSurname()
	{
		string pre = this.surname_prefix[UnityEngine.Random.Range(0,this.surname_prefix.Count)];
		string suf = this.surname_suffix[UnityEngine.Random.Range(0,this.surname_suffix.Count)];
		return UppercaseFirst(pre+suf);
	}
	
	public string createVillageName()
	{
		// Random.Range on ints excludes its maximum, so Count gives a valid index. An empty list
		// makes this throw.
		string pre = this.villagename_prefix[UnityEngine.Random.Range(0,this.villagename_prefix.Count)];
		string suf = this.villagename_suffix[UnityEngine.Random.Range(0,this.villagename_suffix.Count)];
		return UppercaseFirst(pre+suf);
	}
	
	//first names
	public List<string> male;
	public List<string> female;
	
	//translated word to refer to a location
	//ie: place_X = locative + ", " + place_name
	public string locative;
	
	//maybe useful, initial line on epitaph: <name> is the daugher/son
	public string son_of;
	public string daughter_of;
	
	public List<string> surname_prefix;
	public List<string> surname_suffix;
	
	public List<string> villagename_prefix;
	public List<string> villagename_suffix;
}
