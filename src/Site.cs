/*
 * Holds a site's data and file name, which OverworldController reads when entering.
 */
using UnityEngine;

using Urverden.Data;

public class Site : MonoBehaviour {

	public Urverden.Data.SiteData data;
	public string filename;

	public void SetData(Urverden.Data.SiteData data) {
		this.data = data;
	}

	public void SetFilename(string file) {
		filename = file;
	}
}
