/*
 * Holds the title, message and completion callback shared by the popup components.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class WP8PopupBase : MonoBehaviour  {


	public string title;
	public string message;


	/// <summary>
	/// The default empty delegate lets subclasses call OnComplete without a null check.
	/// </summary>
	public Action<WP8DialogResult> OnComplete = delegate (WP8DialogResult obj) {};


	static Action<WP8DialogResult> OnCompleteAction;
	
}
