/*
 * Plain data for one chat entry: sender id and name, text and date.
 */
using System;
using UnityEngine;

public class ChatContent
{
	public string UserId { get; set; }
	public string UserName { get; set;}
	public string Content { get; set; }
	public DateTime Date { get; set; }
}
