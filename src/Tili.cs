using UnityEngine;
using System;

public class Tili : MonoBehaviour {
	public UILabel lable_tili;
	public DateTime aaa;
	// Use this for initialization
	void Start () {
 
	}
	
	// Update is called once per frame
	void Update () {
	// Shows the stored count out of 20, or 0/20 when none is stored.
	if(PlayerPrefs.HasKey("TiLiNeed")){
		lable_tili.text=PlayerPrefs.GetInt("TiLiNeed").ToString()+"/20";
		}
		else
		{
		lable_tili.text="0/20";	
		}
		// Checked last so this label overrides the count.
		if(PlayerPrefs.GetInt("wuxiantili")==1){
			lable_tili.text=Language.Get("wuxiantilisd");
		}
	}

	
	
}
