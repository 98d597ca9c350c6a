/*
 * Subclasses ItemAnimator without adding members, so it behaves exactly like its base.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyItemAnimator : ItemAnimator
{

}
