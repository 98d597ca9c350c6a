/*
 * Scene singleton that turns incoming string messages into game events or payment steps. SMS sent
 * and received notices and Android permission results are forwarded unchanged through PR_Events.
 * CheckVerification and GetVerificationCode pull a five-digit code out of an SMS. ResumedURLScheme
 * handles OAuth2 redirects by extracting the authorisation code and requesting an access token.
 * The two transaction methods report purchase results and credit the player through PR_IAPManager.
 */
using System;
using System.Collections;
using System.Linq;
using AldaRex;

using UnityEngine;

public class AldaRexManager : MonoBehaviour {

    #region Managers
    
    public static AldaRexManager instance
    {
        get
        {
            // Uses the same lazy FindObjectOfType lookup as the other managers, and is null with a
            // log line when none is in the scene.
            if( s_Instance == null )
            {
                s_Instance = FindObjectOfType( typeof(AldaRexManager) ) as AldaRexManager;
                if (s_Instance == null)
                    Debug.Log( "Could not locate an AldaRexManager object. \n You have to have exactly one AldaRexManager in the scene." );
            }
            return s_Instance;
        }
    }
    static AldaRexManager s_Instance = null;
    
    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    
    #endregion Managers
	
	// Use this for initialization
	void Start () 
	{
        string message = PR_NativeWrapper.GetLaunchedURL();
        Debug.Log("Launched message : " + message);
	}

    protected void SMSReceived( string message )
    {
        if( !PR_Config.bReleaseVersion )  Debug.Log( "SMS received : " + message );

        PR_Events.FireSMSReceivedEvent( message );
    }


    void CheckVerification( string message )
    {
        // Format : 28011,verification is xxxxx,appname
        // xxxxx : verification code
        string[] arrMessage = message.Split( ',' );

        string receiverNumber = string.Empty;

        // A message with no comma gives one field and is ignored without a log. A message with
        // only two fields is rejected by the application-ID check below.
        if( arrMessage.Length > 1 )
        {
            receiverNumber = arrMessage[0];
            string realMessage = arrMessage[1];

            // check the game id after comma
            if( arrMessage.Length >= 3 )
            {
                string gameID = arrMessage[2];
                // The third field must equal PR_NativeWrapper.gcmProjectID, so an SMS meant for
                // another application stops here.
                if( gameID != PR_NativeWrapper.gcmProjectID )
                {
                    Debug.Log("SMS Billing : Wrong Application ID");
                    return;
                }
            }
            else
            {
                Debug.Log("SMS Billing : Wrong Application ID");
                return;
            }

            // check the game id in the string
            if( ( realMessage.Contains( "NorlaTor" ) ||
                realMessage.Contains( "Norlator" ) ||
                realMessage.Contains( "norlator" ) ) &&
               ( realMessage.Contains( "verify" ) ||
                realMessage.Contains( "verification" ) ) )
            {
                // Both tests look only at the second field: it must contain one of the three
                // listed spellings and also "verify" or "verification". For example, a second
                // field of "<listed name> verification is 48213" gives code "48213".
                string verifyCode = GetVerificationCode(realMessage);

                PR_Events.FireVerificationCodeReceivedEvent(verifyCode);
            }

        }
    }

    string GetVerificationCode(string strMessage)
    {
        // Collects every run of digits and returns the first one that is exactly five long. For
        // example, "ref 123456 code 48213" skips 123456 and returns "48213". If there is no such
        // run, an empty string is returned and still sent with the event.
        var matches = System.Text.RegularExpressions.Regex.Matches(strMessage, @"\d+").Cast<System.Text.RegularExpressions.Match>().ToArray();

        foreach (var m in matches)
        {
            if (m.Value.Length == 5)
            {
                return m.Value;
            }
        }

        return string.Empty;
    }

    protected void SMSSent( string message )
    {
        if( !PR_Config.bReleaseVersion )  Debug.Log( "SMS Sent : " + message );

        PR_Events.FireSMSSentEvent( message );
    }

    public void AndroidPermissionCallback( string message )
    {
        PR_Events.FireAndroidPermissionCallback( message );
    }

    public void ResumedURLScheme( string message )
    {
        // check if it is OAuth2 authorisation response
        if( message.Contains( "oauth2callback" ) )
        {
            Debug.Log("Resumed message received");

            // Remove the call back message from belverex
            string returnMessage = message.Replace( PR_Config.instance.belverexConnectPaymentConfig.ConnectCallback + "?", string.Empty );
            
            // split the query with & sign
            string[] arrValues = returnMessage.Split( '&' );

            // put all parameters in the hashtable
            Hashtable replyParams = new Hashtable();
            // Each piece is split on '=', and pieces without '=' are dropped. Only the text
            // between the first and second '=' is kept as the value. Hashtable.Add throws on a
            // repeated key, which ends the method before the token request.
            foreach( string keyValue in arrValues )
            {
                string[] arrKeyValue = keyValue.Split( '=' );
                if( arrKeyValue.Length > 1 )
                {
                    replyParams.Add( arrKeyValue[0], arrKeyValue[1] );
                }
            }

            PR_Events.FireSMSSentEvent( message );
            
            // For example, "<ConnectCallback>?code=ab12&state=x" gives authCode "ab12". An empty
            // code only logs.
            string authCode = PR_Utility.ParseString( replyParams, "code" );
            if( authCode != string.Empty )
            {
                // call the belverex
                BelverexPayment.RetrieveAccessToken( authCode );
            }
            else
            {
                Debug.Log("Authorisation code didn't contain!");
            }
        }
        // check if it is returned accesstoken
        else if( message.Contains( "accesstoken_callback" ) )
        {
            Debug.Log("Access Token message received");
        }
    }

    void CODATransactionSucceed( string message )
    {
        Debug.Log( "CODA Transaction Succeed : " + message );
        
        // format : message + price + transactionID
        string[] arrMessages = message.Split( ',' );
        // Expects "message,price,transactionID"; with fewer than three fields, the raw message is
        // shown as an error toast.
        if( arrMessages.Length >= 3 )
        {
            string returnMessage = arrMessages[0];
            string price = arrMessages[1];
            string transactionID = arrMessages[2];
            
            Debug.Log( "Message : " + returnMessage);            
            Debug.Log( "Price : " + price);            
            Debug.Log( "ID : " + transactionID);            
            
            // float.Parse followed by the int cast truncates the price, so "2.99" credits 2. A
            // parse failure, or an exception from MakeIAPPaymentSucceed, is caught and its message
            // is shown instead of "Success".
            try
            {
                // call IAP Succeed()
                PR_IAPManager.instance.MakeIAPPaymentSucceed( "coda", "coda", (int) float.Parse( price ) );
                
                ToastBox.instance.Show( "Success" );
            }
            catch( Exception ex )
            {
                ToastBox.instance.Show( ex.Message );
            }
        }
        else
        {
            ToastBox.instance.Show( "Error : " + message );
        }
    }
    
    void CODATransactionFailed( string message )
    {
        Debug.Log( "CODA Transaction Failed : " + message );        
        ToastBox.instance.Show( message );
    }
}
