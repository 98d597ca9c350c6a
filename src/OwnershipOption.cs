/// <summary>
/// Fixed is zero, so an unset field gets the default ownership described below; Takeover is one and
/// Request two.
/// </summary>
public enum OwnershipOption {
      /// <summary>
      /// Ownership is fixed, the PhotonView will never change the owner (the default)
      /// </summary>
      Fixed,
      /// <summary>
      /// Ownership can be taken away from the current owner who can't object.
      /// </summary>
      Takeover,
      /// <summary>
      /// Ownership can be requested with PhotonView.RequestOwnership but the current owner has to agree upon the change.
      /// Passing ownership regularly uses PhotonView.TransferOwnership.
      /// </summary>
      /// @deprecated Will be removed in a future version.
      /// @see https://forum.photonengine.com/discussion/12225/breaking-change-removal-of-away-from-keyboard-afk-transfer
      Request
  }
