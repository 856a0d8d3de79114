/*
 * Bridges the game and an Android Java interface for billing, exit, phone and event logging, and
 * applies purchase results to game state. Start, on a persistent object, loads the Java classes
 * and fills two static lookup tables. The static Buy methods log a click event, translate their
 * argument through hashtable1 into a product number and send a BillingReq with the object's name.
 * Result strings passed to OnCallback or OnCallbacks are translated through hashtable into a case
 * number, which grants bikes, rockets, flags or settings. Update separately refills a stamina
 * counter in PlayerPrefs every six minutes, capped at 20.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml.Serialization;

public class RecvAndroidMessage : Popup
{
	public static string trackname=string.Empty;
    /// <summary>
    /// Set only in Start on Android, and every use below is behind the same platform check, so on
    /// other platforms these stay null and are never touched.
    /// </summary>
    public static AndroidJavaClass unityPlayer;
    public static AndroidJavaObject curActivity;
    public static AndroidJavaClass androidInterface;
    /// <summary>
    /// The GameObject's name, captured in Start and sent with every BillingReq and with the exit
    /// request.
    /// </summary>
    public static string ComponentName;   
    /// <summary>
    /// Written only by BuyRocket in this file.
    /// </summary>
    public static string billingCode="none";
	public static bool canuserockets=false;
	
	public static List<string> titleslist=new List<string>();
	/// <summary>
	/// Maps a result key string to the case number that OnCallback and OnCallbacks switch on: keys
	/// "0" to "20" give 2 to 24, and keys "100" to "106" give 25 to 31 for the settings cases.
	/// </summary>
	public static Hashtable hashtable = new Hashtable();
	/// <summary>
	/// Maps a purchase argument (a boxed int item number or a store product id) to the product
	/// number sent to billing. Its values 0 to 20, as strings, are keys of hashtable, so a round
	/// trip lands on a case: 10 gives 6, "6" gives case 10 (100 rockets).
	/// </summary>
	public static Hashtable hashtable1 = new Hashtable();
	public static string time;
	/// <summary>
	/// When true, each Buy method calls OnCallback directly after the request, so the item is
	/// granted without waiting for any billing result.
	/// </summary>
	public static bool Demogame=false;
	
	public static bool cmsim=true;
	public static bool helpphone=true;
	public static bool hiddengift101=true;
	
	private static Dictionary<string, int> abf;
    void Start()
    {   Debug.Log (" sdk " + "____________________________________ init " + "11111111111");
        // Keeps the object, and the name sent to Java, alive across scene loads.
        DontDestroyOnLoad(transform.gameObject);
        ComponentName = transform.name;
if (Application.platform == RuntimePlatform.Android)
		{
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // 获取Activity
        curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // 获取接口
        androidInterface = new AndroidJavaClass("org.ifree.MainActivity.AndroidInterface");
        // 调用初始化方法
        Debug.Log (" sdk " + "____________________________________ init start");
        androidInterface.CallStatic("init", curActivity);
        Debug.Log (" sdk " + "____________________________________ init end");}
		
		 // Add throws on a duplicate key and the tables are static, so Start must run only once
		 // per process; a second instance would throw here.
		 hashtable1.Add (2, 0);
		 hashtable1.Add (4, 1);
		 hashtable1.Add (6, 2);
		 hashtable1.Add (7, 3);
		 hashtable1.Add (8, 4);
		 hashtable1.Add (9, 5);		 
		 hashtable1.Add (10, 6);
		 hashtable1.Add (11, 7);
		 hashtable1.Add (12, 8);		 
		 hashtable1.Add (13, 9);
		 hashtable1.Add (14, 10);
		 hashtable1.Add (15, 11);
		 // Store ids map to 12 to 17, which hashtable turns into cases 16 to 21, the
		 // InitiatePurchase branches of OnCallback.
		 hashtable1.Add ("com.drasania.madskillsmotocross2.pvpreward.black_rims.a", 12);
		 hashtable1.Add ("com.drasania.madskillsmotocross2.pvpreward.flames_helmet.a", 13);
		 hashtable1.Add ("com.drasania.madskillsmotocross2.pvpreward.fly_evolution_skin.a", 14);
		 hashtable1.Add ("com.drasania.madskillsmotocross2.pvpreward.flame_bike_skin.a", 15);
		 hashtable1.Add ("com.drasania.madskillsmotocross2.pvpreward.captain_helmet.a", 16);
		 hashtable1.Add ("com.drasania.madskillsmotocross2.pvpreward.fly_kinetic_glitch_skin.a", 17);
		 // These end in cases 22, 23 and 24 (the gift and flip-card items), not in cases 16 to 18:
		 // for example 16 gives 18, and "18" gives 22.
		 hashtable1.Add (16, 18);
		 hashtable1.Add (17, 19);
		 hashtable1.Add (18, 20);
		
		
		// Keys are strings, so a lookup must use the exact decimal text; "06" or " 6" is not
		// found.
		hashtable.Add("0",2);
		hashtable.Add("1",4);
		hashtable.Add("2",6);
		hashtable.Add("3",7);
		hashtable.Add("4",8);
		hashtable.Add("5",9);
		hashtable.Add("6",10);
		hashtable.Add("7",11);
		
		hashtable.Add("8",12);
		hashtable.Add("9",13);
		hashtable.Add("10",14);
		hashtable.Add("11",15);
		hashtable.Add("12",16);
		hashtable.Add("13",17);
		hashtable.Add("14",18);
		hashtable.Add("15",19);
		
		hashtable.Add("16",20);
		hashtable.Add("17",21);
		hashtable.Add("18",22);
		hashtable.Add("19",23);
		hashtable.Add("20",24);
		// Cases 25 to 31 exist only in OnCallbacks; OnCallback has no branch for them and does
		// nothing with these keys.
		hashtable.Add("100",25);
		hashtable.Add("101",26);
		hashtable.Add("102",27);
		hashtable.Add("103",28);			
		hashtable.Add("104",29);
		hashtable.Add("105",30);
		hashtable.Add("106",31);
    }    
    public static void ExitReq()
    {      
		if (Application.platform == RuntimePlatform.Android)
		{
		androidInterface.CallStatic("exit", curActivity, ComponentName);
		}
    }
	
	public static void TelPhone()
    {		
		if (Application.platform == RuntimePlatform.Android)
		{
		Debug.Log ("_____________" +" TelPhone");
		androidInterface.CallStatic("TelPhone", curActivity);
		}
    }
	
	public static void BuyRocket(string key){
		billingCode=key;
	}
	
	/// <summary>
	/// Logs a click event for known numbers, then requests billing. Any number not in hashtable1 (3
	/// or 5, say) makes the lookup return null, and the unboxing cast throws before any request is
	/// sent.
	/// </summary>
	public static void BuyBike(int bikenumber){
		if (Application.platform == RuntimePlatform.Android)
		{
		// Stays "Class" only when no case matches, and then no event is logged.
		string itemname="Class";
		switch (bikenumber)
		{
		case 2:
			itemname="3#_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case 4:
			itemname="5#_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case 6:
			itemname="7#_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case 7:
			itemname="8#_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case 8:
			itemname="TiLi_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case 9:
			itemname="WXHJ_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case 10:
			itemname="100Rockets_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
			
		case 11:
			itemname="999Rockets_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case 12:
			itemname="GoldFrame_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
			case 13:
			itemname="NMWTK_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
			case 14:
			itemname="Gift(19)_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
			
			case 15:
			itemname="Gift(29)_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
			case 16:
			itemname="Gift(0.1)_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
			case 17:
			itemname="Gift(1)_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
			case 18:
			itemname="FPGift_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		}
		}
		
		int productnumber=(int)hashtable1[bikenumber];
        Debug.Log (" sdk " + "______________________ buybike productnumber="+productnumber);
		if (Application.platform == RuntimePlatform.Android)
		{
		androidInterface.CallStatic("BillingReq", curActivity,productnumber, ComponentName);}
		
        Debug.Log (" sdk " + "____________________________________ buybike end");
		// Passes the product number as a string, so hashtable maps it back to the matching
		// OnCallback case.
		if(Demogame){
			// A new instance is made only to reach the instance method OnCallback, which reads
			// nothing but statics, singletons and scene lookups.
			RecvAndroidMessage recvobj=new RecvAndroidMessage();
			 recvobj.OnCallback(productnumber+"");
				}
	}	
	
	/// <summary>
	/// Same flow as BuyBike, keyed by store id; click events exist only for the six listed ids.
	/// </summary>
	public static void BuyProducts(string productname){
	if (Application.platform == RuntimePlatform.Android)
		{
		string itemname="Class";
		switch (productname)
		{
		case "com.drasania.madskillsmotocross2.pvpreward.black_rims.a":
			itemname="Rim_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case "com.drasania.madskillsmotocross2.pvpreward.flames_helmet.a":
			itemname="DYZHTK_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case "com.drasania.madskillsmotocross2.pvpreward.fly_evolution_skin.a":
			itemname="FRTZ_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case "com.drasania.madskillsmotocross2.pvpreward.flame_bike_skin.a":
			itemname="Flames_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case "com.drasania.madskillsmotocross2.pvpreward.captain_helmet.a":
			itemname="TBJXTK_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		case "com.drasania.madskillsmotocross2.pvpreward.fly_kinetic_glitch_skin.a":
			itemname="QHCSF_OnClickPay";	
			androidInterface.CallStatic("LogEvent", curActivity, itemname);
			break;
		}
		}
		
		// An id missing from hashtable1 yields null here and the cast throws.
		int productnumber=(int)hashtable1[productname];
		
        Debug.Log (" sdk " + "____________________ BuyProducts productname="+productname+"------------------productnumber="+productnumber);
		if (Application.platform == RuntimePlatform.Android)
		{
		androidInterface.CallStatic("BillingReq", curActivity,productnumber, ComponentName);}
		if(Demogame){
			RecvAndroidMessage recvobj=new RecvAndroidMessage();
			 recvobj.OnCallback(productnumber+"");
				}
	}
	 public static void NeedRocket()
    {
        Alert.Show(Language.Get("huojian_need"), Alert.Type.Ok);
    }   
	/// <summary>
	/// Handles the settings keys: "100" (25) turns sound and music on, "101" turns them off, "102"
	/// quits, "103"/"104" set cmsim and "105"/"106" set helpphone. Keys "0" to "20" map to 2 to 24,
	/// match no case and do nothing; absent keys throw at the cast.
	/// </summary>
	void OnCallbacks(string key){
        Debug.Log ("_____________________ " + "OnCallbacksss key="+key);			 
	 int productnumber=(int)hashtable[key];
	 switch(productnumber)
	 {
		case 31:					
			helpphone=false;
			break;
		case 30:
			helpphone=true;
			break;
		case 29:
			cmsim=false;
			break;
		case 28:
			cmsim=true;
			break;
		 case 27:	
			Application.Quit ();		
			break;
		case 26:	
			PlayerPrefs.SetInt("enableSound", 0);
            PlayerPrefs.SetInt("enableMusic", 0);
			break; 
        case 25:	
			PlayerPrefs.SetInt("enableSound", 1);
            PlayerPrefs.SetInt("enableMusic", 1);
			break; 
		}
	}
	
    /// <summary>
    /// Grants the reward for a billing result key and logs a success event with the shared time
    /// stamp.
    /// </summary>
    void OnCallback(string key)
    {
        Debug.Log ("_____________________ " + "OnCallback key="+key);
       // Taken once per call, in a 14-digit form, and passed with each PaysuccessLogEvent below.
       time=DateTime.Now.ToString("yyyyMMddHHmmss");
		// Null when no Pits exists in the scene, and then the pit refresh is skipped.
		var pits = FindObjectOfType<Pits>();
		AchievementSystem achievementSystem = MonoSingleton<AchievementSystem>.instance;
		Achievements.Achievement achievement;
		Purchases purchases=MonoSingleton<Purchases>.instance;
		
		// The key must be in hashtable; a missing key throws before any reward is granted.
		int productnumber=(int)hashtable[key];
		switch(productnumber)
		{
		 // The bike cases record the bike, save, unlock the "bike" plus number achievement and
		 // redraw the pit list.
		 case 2:			
				MonoSingleton<Purchases>.instance.PurchaseBike(productnumber);
				MonoSingleton<Purchases>.instance.Save();
				achievement = achievementSystem.GetAchievement("bike"+productnumber);
                achievement.Unlock(Achievements.DisplayMode.Notification); 
				  if (pits != null){
                        // Refreshes pit items 0 to 7 so the new ownership shows at once.
                        for (var i = 0; i < 8; i++)
                            pits.RefreshBikeItem( i);
                    }
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent", time,"3#_PaySuccess",6,0);
		}
				break; 						
        case 4:	
				MonoSingleton<Purchases>.instance.PurchaseBike(productnumber);
				MonoSingleton<Purchases>.instance.Save();
				achievement = achievementSystem.GetAchievement("bike"+productnumber);
                achievement.Unlock(Achievements.DisplayMode.Notification); 
				  if (pits != null){
                        for (var i = 0; i < 8; i++)
                            pits.RefreshBikeItem( i);
                    }
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent", time,"5#_PaySuccess",8,0);
		}
				break; 
		case 6:	
				MonoSingleton<Purchases>.instance.PurchaseBike(productnumber);
				MonoSingleton<Purchases>.instance.Save();
				achievement = achievementSystem.GetAchievement("bike"+productnumber);
                achievement.Unlock(Achievements.DisplayMode.Notification); 
				  if (pits != null){
                        for (var i = 0; i < 8; i++)
                            pits.RefreshBikeItem( i);
                    }
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent", time,"7#_PaySuccess",10,0);
		}
				break; 
		case 7:	
				MonoSingleton<Purchases>.instance.PurchaseBike(productnumber);
				MonoSingleton<Purchases>.instance.Save();
				achievement = achievementSystem.GetAchievement("bike"+productnumber);
                achievement.Unlock(Achievements.DisplayMode.Notification); 
				  if (pits != null){
                        for (var i = 0; i < 8; i++)
                            pits.RefreshBikeItem( i);
                    }
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent", time,"8#_PaySuccess",12,0);
		}
				break; 
		case 8:	
				// Flag read by the stamina label, which then shows its unlimited text instead of
				// the count.
				PlayerPrefs.SetInt("wuxiantili",1);
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent", time,"TiLi_PaySuccess",8,0);
		}
				break; 
		case 9:	
				// Overwrites the stored value with 1000 rather than adding to it.
				PlayerPrefs.SetInt("addfreerockets",1000);
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent",time,"WXHJ_PaySuccess",1,0);	
		}
				break; 
		case 10:	
				MonoSingleton<Purchases>.instance.AddRocket(100);
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent",time,"100Rockets_PaySuccess",10,100);
		}
				break; 
		case 11:	
				MonoSingleton<Purchases>.instance.AddRocket(999);
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent",time,"999Rockets_PaySuccess",19,999);
		}
				break; 
		case 12:	
				PlayerPrefs.SetInt("C-GoldenBikeFrame",1);
			    new GoldenFrameUnlock().addAchievement();
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent",time,"GoldFrame_PaySuccess",8,0);
		}
				break;	
		case 13:	
				PlayerPrefs.SetInt("E-RedBullHelmet",1);
			    new JamDivisionUpdate().addbullhelme();
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent",time,"NMWTK_PaySuccess",16,0);
		}
				break;		
		// Bundle: sets two flags, adds 388 rockets and grants bike 6 with its achievement.
		case 14:	
				PlayerPrefs.SetInt("19RMBGIFTSuccess",1);
				PlayerPrefs.SetInt("wuxiantili",1);
				MonoSingleton<Purchases>.instance.AddRocket(388);
				MonoSingleton<Purchases>.instance.PurchaseBike(6);
				MonoSingleton<Purchases>.instance.Save();
				achievement = achievementSystem.GetAchievement("bike"+6);
                achievement.Unlock(Achievements.DisplayMode.Notification); 
				  if (pits != null){
                        for (var i = 0; i < 8; i++)
                            pits.RefreshBikeItem( i);
                    }
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent",time,"Gift(19)_PaySuccess",19,388);
		}
				break;
				
		// Bundle: sets two flags, adds the helmet, 999 rockets and bike 7 with its achievement.
		case 15:	
				PlayerPrefs.SetInt("29RMBGIFTSuccess",1);
				PlayerPrefs.SetInt("E-RedBullHelmet",1);
				new JamDivisionUpdate().addbullhelme();
				MonoSingleton<Purchases>.instance.AddRocket(999);
				MonoSingleton<Purchases>.instance.PurchaseBike(7);
				MonoSingleton<Purchases>.instance.Save();
				achievement = achievementSystem.GetAchievement("bike"+7);
                achievement.Unlock(Achievements.DisplayMode.Notification); 
				  if (pits != null){
                        for (var i = 0; i < 8; i++)
                            pits.RefreshBikeItem( i);
                    }
				if (Application.platform == RuntimePlatform.Android)
		{
				androidInterface.CallStatic("PaysuccessLogEvent",time,"Gift(29)_PaySuccess",29,999);
		}
				break;		
		// Cases 16 to 21 come from BuyProducts and pass the same store id on to
		// Purchases.InitiatePurchase.
		case 16:
			    purchases.InitiatePurchase("com.drasania.madskillsmotocross2.pvpreward.black_rims.a");
				if (Application.platform == RuntimePlatform.Android)
		{
			    androidInterface.CallStatic("PaysuccessLogEvent",time,"Rim_PaySuccess",8,0);
		}
				break;
		case 17:
			    purchases.InitiatePurchase("com.drasania.madskillsmotocross2.pvpreward.flames_helmet.a");
				if (Application.platform == RuntimePlatform.Android)
		{
			androidInterface.CallStatic("PaysuccessLogEvent",time,"DYZHTK_PaySuccess",12,0);}
				break;	
		case 18:
				purchases.InitiatePurchase("com.drasania.madskillsmotocross2.pvpreward.fly_evolution_skin.a");
				if (Application.platform == RuntimePlatform.Android)
		{androidInterface.CallStatic("PaysuccessLogEvent",time,"FRTZ_PaySuccess",19,0);}
				break;
		case 19:
				purchases.InitiatePurchase("com.drasania.madskillsmotocross2.pvpreward.flame_bike_skin.a");
				if (Application.platform == RuntimePlatform.Android)
		{
			androidInterface.CallStatic("PaysuccessLogEvent",time,"Flames_PaySuccess",4,0);}
				break;	
		case 20:
			    purchases.InitiatePurchase("com.drasania.madskillsmotocross2.pvpreward.captain_helmet.a");
				if (Application.platform == RuntimePlatform.Android)
		{androidInterface.CallStatic("PaysuccessLogEvent",time,"TBJXTK_PaySuccess",14,0);}
				break;
		case 21:
				purchases.InitiatePurchase("com.drasania.madskillsmotocross2.pvpreward.fly_kinetic_glitch_skin.a");
				if (Application.platform == RuntimePlatform.Android)
		{androidInterface.CallStatic("PaysuccessLogEvent",time,"QHCSF_PaySuccess",6,0);}
				break;
		// Small gifts set a success flag and add 3 or 33 rockets.
		case 22:	
				PlayerPrefs.SetInt("01RMBGIFTSuccess",1);
				MonoSingleton<Purchases>.instance.AddRocket(3);

				if (Application.platform == RuntimePlatform.Android)
		{androidInterface.CallStatic("PaysuccessLogEvent",time,"Gift(0.1)_PaySuccess",1,3);}
				break;
		case 23:	
				PlayerPrefs.SetInt("1RMBGIFTSuccess",1);
				MonoSingleton<Purchases>.instance.AddRocket(33);

				if (Application.platform == RuntimePlatform.Android)
		{androidInterface.CallStatic("PaysuccessLogEvent",time,"Gift(1)_PaySuccess",1,33);}
				break;
		case 24:
				new TweenFlipCARDS().addwingift();
				if (Application.platform == RuntimePlatform.Android)
				{androidInterface.CallStatic("PaysuccessLogEvent",time,"FPGift_PaySuccess",19,0);}
				break;
		}
        
    }
  
	/// <summary>
	/// Refills stamina while "addvalue" holds pending refills, and sets the countdown fields that
	/// other code may read.
	/// </summary>
	void Update(){
	if(PlayerPrefs.GetInt("addvalue")>0){
	if(!PlayerPrefs.HasKey("time_tili")){
	// The first frame with a pending refill starts the timer.
	PlayerPrefs.SetString("time_tili",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
	}
	string savedtime=PlayerPrefs.GetString("time_tili");
	string nowtime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	// Times go through a seconds-precision string, so sub-second parts are dropped.
	DateTime savedDT = System.Convert.ToDateTime(savedtime);
	DateTime nowDT = System.Convert.ToDateTime(nowtime);
	TimeSpan ts = nowDT - savedDT;
	// These are the minute and second components of the gap, not totals.
	fullminutes=ts.Minutes;
	fullseconds=ts.Seconds;
	// One point per whole six minutes: a 13.5-minute gap gives 2.
	int addtili=(int)(ts.TotalMinutes/6);
	if(addtili>=1){
	if(PlayerPrefs.GetInt("TiLiNeed")<20){
	// Adds the points but caps at 20; 19 plus 2 stores 20.
	PlayerPrefs.SetInt("TiLiNeed",PlayerPrefs.GetInt("TiLiNeed")+addtili>20?20:PlayerPrefs.GetInt("TiLiNeed")+addtili);
	// Deleting the stamp restarts the timer next frame, so minutes left over past the last
	// six-minute step are lost. addvalue drops by one however many points were added.
	PlayerPrefs.DeleteKey("time_tili");
	PlayerPrefs.SetInt("addvalue",PlayerPrefs.GetInt("addvalue")-1);
	if(PlayerPrefs.GetInt("TiLiNeed")==20){
	PlayerPrefs.SetInt("addvalue",0);	
	}
	}else{
	PlayerPrefs.DeleteKey("time_tili");	
	PlayerPrefs.SetInt("addvalue",0);	
	}
	}
	
	}else{
	// Fixed values while nothing is pending.
	fullminutes=2;
	fullseconds=60;
	}
	
	}
	  public static int fullseconds=0;
	  public static int fullminutes=0;
}
