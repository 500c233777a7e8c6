/*
 * Serializable popup content: a title, a body script, and text and action for up to two buttons
 * (two by default).
 */
using UnityEngine;
using System;

[Serializable]
public class PublicPopupData
{
	public string name;
	
	public string title;
	public string script;
	
	public string button1Script;
	public string button1Action;
	
	public string button2Script;
	public string button2Action;
	
	public string data;
	
	public int buttonCount = 2;
}
