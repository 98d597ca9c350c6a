using UnityEngine;
using I2.Loc;


public class MyFontSelector : FontSelector {

}
