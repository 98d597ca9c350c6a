/*
 * Subclasses UI_Button without adding members, so it behaves exactly like its base.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MyUIButton : UI_Button 
{

}
