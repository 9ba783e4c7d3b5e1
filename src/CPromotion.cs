/*
 * Holds a promotion's name, description and value, all as strings.
 */
using UnityEngine;

public class CPromotion
{
    public string Name { get;set;}
    public string Description { get; set; }
    public string Value { get; set; }
}
