/*
 * Subclasses FontSelector without adding members, so it behaves exactly like its base.
 */
using UnityEngine;


public class MyFontSelector : FontSelector {

}
