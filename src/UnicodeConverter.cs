/*
 * Initialises the NorroVan plugin with empty credentials, prefills the input field with sample
 * text, and wires two buttons: one passes the field's text through NorroVanPlugin.ProcessText and
 * writes the result back, the other logs a plugin test call; Escape returns to the Main scene.
 */
using UnityEngine;
using NorroVan;

public class UnicodeConverter : MonoBehaviour {
	public UnityEngine.UI.InputField inputUnicode;
	public UI_Button btnConvert;
	public UI_Button btnTest;
	
	// Use this for initialization
	void Start () {
		// It is okay not to fill these parameters here.
		NorroVanPlugin.InitialiseDRM(string.Empty, string.Empty, false);

        btnConvert.AddEventListener(gameObject, "onConvert", "onSelectionChanged");
        btnTest.AddEventListener(gameObject, "onTest", "onSelectionChanged");

		// Preloaded sample text, so conversion can be tried without typing.
		inputUnicode.text = "နီပေါနိုင်ငံမှာ ဧပြီ၂၅ ရက်က လှုပ်ခတ်သွားခဲ့တဲ့ ငလျင်ဒဏ်ကြောင့် ထိခိုက်ပျက်စီးမှုနဲ့ ကြုံတွေ့နေရတဲ့သူ ၈ သန်းထိ ရှိသွားပြီလို့ ကုလသမ္မဂ က ပြောကြားလိုက်ပါတယ်။ နီပေါနိုင်ငံအတွက် ကနဦး အလှူငွေ ဒေါ်လာ ၁ သန်း အပေါ် နောက်ထပ် အကူအညီတွေ လာအုံးမယ်လို့ အမေရိကန် နိုင်ငံခြားရေးဝန်ကြီး ဂျွန်ကယ်ရီက ပြောကြားခဲ့ပါတယ်။ ";
	}
	
	// Update is called once per frame
	void Update () {
	    if( Input.GetKeyDown(KeyCode.Escape) ) {
	    	Application.LoadLevel("Main");
	    }
	}

    void onConvert()
    {
        Debug.Log("Trying to convert Unicode : " + inputUnicode.text);
        string converted = NorroVanPlugin.ProcessText(inputUnicode.text);
        // The result replaces the input, so a second press processes already converted text.
        inputUnicode.text = converted;
    }

    void onTest()
    {
        Debug.Log(NorroVanPlugin.TestCall("Hello Velbetix"));
    }
}
