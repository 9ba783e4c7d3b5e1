/*
 * Plain data for one mail item: id, sender, title, body, creation time and read flag.
 */
using UnityEngine;
using System;

public class Mailbox
{
    public int Id { get; set; }
    public string From { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public DateTime CreateAt { get; set; }
    public bool IsRead { get; set; }
}
