/*
 * Connects and disconnects Photon Voice only from suitable client states and exposes a scene
 * instance that is found lazily. Connect runs only from ConnectedToMaster or Uninitialized, and
 * disconnect only from Joined; any other state just logs. Start launches a coroutine that waits
 * five seconds and then starts itself again, so a new coroutine begins every five seconds while
 * the component runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

public class PhotonVoiceManager : MonoBehaviour {
    private static PhotonVoiceManager _instance;

    public static PhotonVoiceManager Instance { 
		get { 
			// Uses Unity's overloaded null check, so a destroyed instance triggers a fresh
			// FindObjectOfType; the result is null if the scene has none.
			return ((_instance == null) || (_instance.gameObject == null)) ? (_instance = FindObjectOfType<PhotonVoiceManager>()) : _instance;
		} 
	}

    private PhotonVoiceRecorder rec;

    bool bVoiceJoined = false;
    bool bPUNJoined = false;

    void Start() {
        StartCoroutine(CheckPhotonVoiceNetwork());
    }

    public void DisconnectFromPhotonVoice() {
        if (PhotonVoiceNetwork.ClientState == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined) {
            PhotonVoiceNetwork.Disconnect();
        }
        else {
            Debug.Log("Photon voice network not connected yet!");
        }
       
    }

    public void ConnectToPhotonVoice() {
        if (PhotonVoiceNetwork.ClientState == ExitGames.Client.Photon.LoadBalancing.ClientState.ConnectedToMaster || PhotonVoiceNetwork.ClientState == ExitGames.Client.Photon.LoadBalancing.ClientState.Uninitialized) {
            PhotonVoiceNetwork.Connect();
        }
        else {
            Debug.Log("Photon voice network already connected!");
        }
    }
    
    IEnumerator CheckPhotonVoiceNetwork() {
        yield return new WaitForSeconds(5.0f);
        StartCoroutine(CheckPhotonVoiceNetwork());
    }
}
