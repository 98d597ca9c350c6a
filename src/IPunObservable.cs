/// <summary>
/// Lets a type write or read its synchronized state through a PhotonStream.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
