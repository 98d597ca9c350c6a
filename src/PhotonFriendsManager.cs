using UnityEngine;

using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

/// <summary>
/// Start and Update have empty bodies, so this component adds no behaviour.
/// </summary>
public class PhotonFriendsManager : MonoBehaviour {
   
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }
}
