/*
 * Imports HOTween and declares CotuongPlayerUI, a class with no members.
 */
using Holoville.HOTween;



public class CotuongPlayerUI
{
}
