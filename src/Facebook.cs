/*
 * Builds one query string from the seven arguments and hands it to Application.OpenURL, which
 * returns nothing, so this code never learns whether the share went through.
 */
using System;
using UnityEngine;

/// <summary>Shares through the web feed dialog, opened in the browser.</summary>
public class Facebook {
	public static void OpenFacebookShare(string _AppId, string _Link, string _Picture, string _Name, string _Caption,
	                                     string _Description, string _RedirectUri) {
		// Each value goes through Uri.EscapeDataString, so spaces, ampersands or slashes in a
		// caption or link can't split the query; a null argument throws ArgumentNullException
		// here.
		Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=" + Uri.EscapeDataString(_AppId)
			+ "&link=" + Uri.EscapeDataString(_Link)
			+ "&picture=" + Uri.EscapeDataString(_Picture)
			+ "&name=" + Uri.EscapeDataString(_Name)
			+ "&caption=" + Uri.EscapeDataString(_Caption)
			+ "&description=" + Uri.EscapeDataString(_Description)
			+ "&redirect_uri=" + Uri.EscapeDataString(_RedirectUri));
	}
}
