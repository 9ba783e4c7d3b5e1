/*
 * Holds one advertisement entry: event id, title, detail and two link strings.
 */
using UnityEngine;

public class CAds
{
    public int EventID { get; set; }
    public string Title { get; set; }
    public string Detail { get; set; }
    public string Link { get; set; }
    public string LinkImage { get; set; }
}
