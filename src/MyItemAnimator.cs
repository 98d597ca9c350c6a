using UnityEngine;
using DentedPixel.LTExamples;
using UnityEngine.UI;

public class MyItemAnimator : ItemAnimator
{

}
