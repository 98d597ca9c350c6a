// This enum lets you choose which data of a transform gets written in OnPhotonSerializeView().

public enum OnSerializeTransform {
      /// <summary>
      /// OnlyPosition is zero, so an unset field selects position only.
      /// </summary>
      OnlyPosition,
      OnlyRotation,
      OnlyScale,
      PositionAndRotation,
      All
  }
