// This enum lets you choose which data of a rigidbody gets written by OnPhotonSerializeView().

public enum OnSerializeRigidBody {
      /// <summary>
      /// OnlyVelocity is zero, so an unset field selects velocity only.
      /// </summary>
      OnlyVelocity,
      OnlyAngularVelocity,
      All,
  }
