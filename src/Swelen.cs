/*
 * Fetches an ad description from a remote server, turns its JSON into plain objects, and shows a
 * single fixed image ad as a clickable GUI button. Start launches getAd, which builds the AdData
 * tree and then launches displayAd. displayAd copies the banner size, image and destination URL
 * into fields that OnGUI reads every frame. Until that chain finishes, the size fields stay 0, so
 * the button has no area. A failed request leaves the banner empty, with no retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Swelen : MonoBehaviour {
	public string slotIdentifier;
	public bool displayBanner = true;
	/// <summary>
	/// Holds the parsed response only from getAd until the end of displayAd, which clears it.
	/// </summary>
	private AdData adData;
	
	private int bannerWidth;
	private int bannerHeight;
	private Texture2D bannerTexture;
	private string bannerURL;
	
	/// <summary>
	/// Its background states receive the downloaded texture, so the ad image is the button's only
	/// visual.
	/// </summary>
	public GUIStyle banner_style;
	
	
	void Start () {
		// Charge l'Ad
		StartCoroutine(getAd());
	}
	
	
	void Update() {}
	
	
	void OnGUI() {
		if(displayBanner) {
			// Layout uses a 320x480 space before Main.adaptPosition. A 300x50 banner gets x =
			// (320-300)/2 = 10 and y = 480-50 = 430, centred on the bottom edge.
			if (GUI.Button(Main.adaptPosition(new Rect((320-bannerWidth)/2, (480-bannerHeight), bannerWidth, bannerHeight)), string.Empty, banner_style)) {
				Application.OpenURL(bannerURL);
			}
		}
	}
	
	
	IEnumerator getAd() {
		// The query carries the slot identifier and the device identifier from OpenUDIDBinding.
		WWW www = new WWW("http://thx.swelen.com/mobileServe?response=mixed&slot_uid="+slotIdentifier+"&client_uid="+OpenUDIDBinding.getIdentifier()+"&build=unity");
		yield return www;
		// On a transport error the coroutine just ends, so adData stays null and displayAd never
		// runs.
		if(www.error == null){
			Hashtable adDataHashTable = (Hashtable)MiniJSON.jsonDecode(www.text);
			
			adData = new AdData();
			
			Hashtable slot = (Hashtable)(adDataHashTable["slot"]);
			adData.slot = new AdSlot();
			adData.slot.position = (string)slot["position"];
			// The JSON decoder yields numbers as double, so each integer field is unboxed as
			// double and then truncated to int. A direct int cast of the boxed value would throw.
			adData.slot.activity_percent = (int)((double)slot["activity_percent"]);
			adData.slot.width = (string)slot["width"];
			adData.slot.activity_refresh = (int)((double)slot["activity_refresh"]);
			adData.slot.click_notification_url = (string)slot["click_notification_url"];
			adData.slot.resizable = (string)slot["resizable"];
			adData.slot.height = (string)slot["height"];
			adData.slot.offset_x = (int)((double)slot["offset_x"]);
			adData.slot.offset_y = (int)((double)slot["offset_y"]);
			adData.slot.type = (string)slot["type"];
			
			ArrayList results = (ArrayList)(adDataHashTable["results"]);
			adData.results = new List<AdResult>();
			// count is the index of the entry just added, so each assignment targets the new
			// AdResult.
			int count = 0;
			foreach(Hashtable result in results) {
				adData.results.Add(new AdResult());
				adData.results[count].ad_contextual_content = (string)result["ad_contextual_content"];
				adData.results[count].ad_type = (string)result["ad_type"];
				adData.results[count].ad_destination_url = (string)result["ad_destination_url"];
				adData.results[count].ad_object_url_alt = (string)result["ad_object_url_alt"];
				adData.results[count].ad_html = (string)result["ad_html"];
				adData.results[count].ad_object_type = (string)result["ad_object_type"];
				adData.results[count].ad_format = (string)result["ad_format"];
				adData.results[count].open_url_detector = (string)result["open_url_detector"];
				adData.results[count].open_alert_message = (string)result["open_alert_message"];
				adData.results[count].overlay_countdown = (int)((double)result["overlay_countdown"]);
				adData.results[count].open_alert_title = (string)result["open_alert_title"];
				adData.results[count].ad_object_url = (string)result["ad_object_url"];
				adData.results[count].open_alert_cancel = (string)result["open_alert_cancel"];
				adData.results[count].id_adcreate_ad = (int)((double)result["id_adcreate_ad"]);
				adData.results[count].open_alert_ok = (string)result["open_alert_ok"];
				count += 1;
			}
			
			Hashtable caps = (Hashtable)adDataHashTable["caps"];
			adData.caps = new AdCaps();
			adData.caps.id = (string)caps["id"];
			adData.caps.model_name = (string)caps["model_name"];
			adData.caps.max_image_height = (int)((double)caps["max_image_height"]);
			adData.caps.resolution_height = (int)((double)caps["resolution_height"]);
			adData.caps.max_image_width = (int)((double)caps["max_image_width"]);
			adData.caps.preferred_markup = (string)caps["preferred_markup"];
			adData.caps.brand_name = (string)caps["brand_name"];
			adData.caps.resolution_width = (int)((double)caps["resolution_width"]);
			
			adData.nb_ads = (int)((double)adDataHashTable["nb_ads"]);
			adData.method = (string)adDataHashTable["method"];
			
			StartCoroutine(displayAd());
		} 
	}
	
	IEnumerator displayAd() {
		// Only a single ad in a fixed slot is shown. Width and height arrive as strings, and
		// int.Parse throws if they are not integers.
		if(adData.nb_ads == 1 && adData.slot.type == "fixed") {
			bannerWidth = int.Parse(adData.slot.width);
			bannerHeight = int.Parse(adData.slot.height);
			if (adData.method == "put" && adData.results[0].ad_object_type == "image") {
				WWW www = new WWW(adData.results[0].ad_object_url);
				yield return www;
				// If the image fails to load, the styles keep their previous background, but
				// bannerURL is still set below, so the sized button stays clickable.
				if(www.error == null){
					bannerTexture = www.texture;
					banner_style.normal.background = bannerTexture;
					banner_style.active.background = bannerTexture;
					banner_style.onNormal.background = bannerTexture;
					banner_style.onActive.background = bannerTexture;
				}
				bannerURL = adData.results[0].ad_destination_url;
			}
		}
		
		// Cleared on every path, including when no ad is shown.
		adData = null;
	}
}

/// <summary>
/// Root of the decoded response: slot settings, ad entries, device capabilities, ad count and
/// delivery method.
/// </summary>
public class AdData {
	public AdSlot slot;
	public List<AdResult> results;
	public AdCaps caps;
	public int nb_ads;
	public string method;
}

public class AdSlot {
	public string resizable;
	public int activity_refresh;
	public string width;
	public string click_notification_url;
	public int offset_x;
	public int offset_y;
	public string position;
	public string height;
	public string type;
	public int activity_percent;
}

/// <summary>
/// Only ad_object_type, ad_object_url and ad_destination_url are read from these in this file.
/// </summary>
public class AdResult {
	public string open_alert_ok;
	public string ad_format;
	public string open_alert_cancel;
	public string ad_object_type;
	public string ad_type;
	public int id_adcreate_ad;
	public string ad_html;
	public int overlay_countdown;
	public string open_alert_title;
	public string ad_destination_url;
	public string ad_contextual_content;
	public string ad_object_url;
	public string ad_object_url_alt;
	public string open_alert_message;
	public string open_url_detector;
}

/// <summary>
/// Filled from the response but not read anywhere in this file.
/// </summary>
public class AdCaps {
	public int resolution_width;
	public int resolution_height;
	public int max_image_width;
	public string brand_name;
	public string preferred_markup;
	public string id;
	public int max_image_height;
	public string model_name;
}
